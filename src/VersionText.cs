using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		Text t = this.gameObject.GetComponent<Text> ();
		t.text = "Version " + GameData.APPVERSION;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

}
