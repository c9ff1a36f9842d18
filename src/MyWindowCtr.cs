/*
 * A dialog with only an OK button: init picks the title and text in one language by the english
 * flag and stores a callback; OK runs the callback when it is not null, then destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

//OKだけのダイアログ
public class MyWindowCtr : MonoBehaviour
{
	public Text text_title;
	public Text text_coment;

	MyWork.ClickMethod method;

	public void init(string title, string coment, string titleEn, string comentEn, bool english, MyWork.ClickMethod method)
	{
		text_title.text = english ? titleEn : title;
		text_coment.text = english ? comentEn : coment;
		this.method = method;
	}

	public void button_ok()
	{
		if (method != null)
		{
			method();
		}
		Destroy(gameObject);
	}
}
