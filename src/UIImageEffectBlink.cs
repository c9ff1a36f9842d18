using UnityEngine;
using UnityEngine.UI;


public class UIImageEffectBlink : MonoBehaviour
{
	[Tooltip ("1フレームで変化する透明度量")]
	public float speed = 1f;

	Image uiimg;
	float alpha=0;
	int dir = -1;

	// Use this for initialization
	void Start ()
	{
		uiimg = this.gameObject.GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		alpha += speed * dir * Time.deltaTime;
		if (alpha <= 0) {
			alpha = 0;
			dir *= -1;
		} else if (alpha >= 1) {
			alpha = 1;
			dir *= -1;
		}
		uiimg.color = new Color (1, 1, 1, alpha);
	}
}
