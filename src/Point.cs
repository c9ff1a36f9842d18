/*
 * Floating number popup. init sets the text, and picks a colour and scale by type from parallel
 * arrays: DAMAGE black ×1.0, DAMAGE_BIG red ×1.2, DAMAGE_SMALL blue ×0.7, RECOVER green ×1.0. Each
 * frame it rises 2 units per second, and it destroys itself after 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Point : MonoBehaviour
{
	public enum Type
	{
		DAMAGE,
		DAMAGE_BIG,
		DAMAGE_SMALL,
		RECOVER,
	}

	public Text text;
	float del_time = 0.5f;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		autoDel ();
		moveUp ();
	}

	public void init (int point, Type type)
	{
		text.text = string.Empty + point;
		Color[] type_c = {
				Color.black,
				Color.red,
				Color.blue,
				Color.green,
		};
		// The enum order must match the arrays; e.g. DAMAGE_BIG gives 0.015027 × 1.2 ≈ 0.018.
		text.color = type_c [(int)type];

		float[] type_s = {
				1.0f,
				1.2f,
				0.7f,
				1.0f,
		};
		text.rectTransform.localScale = new Vector3 (0.015027f, 0.015027f, 0.015027f);
		text.rectTransform.localScale = text.rectTransform.localScale * type_s [(int)type];
	}

	void autoDel ()
	{
		del_time -= Time.deltaTime;
		if (del_time <= 0) {
				Destroy (gameObject);
		}
	}

	void moveUp ()
	{
		Vector3 pos = transform.position;
		pos.y += 2.0f * Time.deltaTime;
		transform.position = pos;
	}
}
