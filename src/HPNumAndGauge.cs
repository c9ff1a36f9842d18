using UnityEngine;

public class HPNumAndGauge : MonoBehaviour {

    public MyUIImageNum num;
    public Gauge gauge;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void init(int max, int now)
    {
        gauge.setInit(max, now);
        num.init();
        num.setNum(now);
    }

    public void up(int x)
    {
        num.setNum(x);
    }
}
