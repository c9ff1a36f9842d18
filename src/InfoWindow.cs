using UnityEngine;
using UnityEngine.UI;

public class InfoWindow : MonoBehaviour {

    //音を鳴らすために…
    private GameData gd;
    public Text text_text;

    public GOEffectSmallLost ef_out;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void init(string text, GameData gd)
    {
        text_text.text = text;
        this.gd = gd;
    }

    public void button()
    {
        gd.seOK();
        ef_out.enabled = true;
    }

}
