/*
 * Fades a CanvasGroup it adds to its own object from opaque to transparent and back, with each leg
 * lasting looptime seconds. With share set, alpha comes from wall-clock time since a fixed base
 * date, so instances with the same looptime stay in phase. Otherwise each instance keeps its own
 * frame-time counter and direction. stop pauses and restores full opacity; play restarts from
 * opaque.
 */
using UnityEngine;
using System;
//重くなるので使用不可
//UITextEffectBlink使ってね

public class UIEffectBlink : MonoBehaviour
{
	public float looptime = 1f;
	[Tooltip ("明滅を全て同じタイミングで行いたい時")]
	public bool share;

	CanvasGroup cg;
	int dir = 1;
	double count;
	bool on = true;
	DateTime basetime;

	// Use this for initialization
	void Start ()
	{
		cg = gameObject.AddComponent<CanvasGroup> ();
		if (share) {
			basetime = new DateTime (2000, 1, 1);
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (!on) {
			return;
		}
		if (share) {
			count = (DateTime.Now - basetime).TotalMilliseconds / 1000f % (looptime * 2);
			if (count < looptime) {
				cg.alpha = (float)(1f - (1f * (count / looptime)));
			} else {
				cg.alpha = (float)(1f * ((count - looptime) / looptime));
			}
		} else {
			count += Time.deltaTime;
			if (dir == 1) {
				cg.alpha = (float)(1f - (1f * (count / looptime)));
			} else {
				cg.alpha = (float)(1f * (count / looptime));
			}
			if (count >= looptime) {
				count = 0;
				dir *= -1;
			}
		}
	}

	public void play ()
	{
		on = true;
		count = 0;
		dir = 1;
	}

	public void stop ()
	{
		on = false;
		if (cg != null) {
			cg.alpha = 1f;
		}
	}
}
