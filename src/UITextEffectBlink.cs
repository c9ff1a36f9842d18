using UnityEngine;
using UnityEngine.UI;
//UITextをBlinkさせる

public class UITextEffectBlink : MonoBehaviour
{
	public float blinktime = 0.3f;
	public Text target;

	float timecount;
	Transform tra;

	// Use this for initialization
	void Start ()
	{
		tra = this.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timecount += Time.deltaTime;
		if (timecount >= blinktime) {
			timecount = 0;
			target.enabled = !target.enabled;
		}
	}
}
