/*
 * Shows one of two strings on a Text component according to the static SaveData.english flag. up
 * applies the string immediately. Update rechecks the flag only every skip (200) frames, so a
 * language change can take that many frames to appear unless up is called.
 */
using UnityEngine;
using UnityEngine.UI;       //UIコード

public class UITextJpOrEn : MonoBehaviour
{		
	int skip = 200;
	[Multiline]
	public string japanese = string.Empty;
	[Multiline]
	public string english = string.Empty;
	
	Text text = null;
	bool englishstate;	//前回の設定状態
	int skip_c;
	
	// Use this for initialization
	void Start ()
	{
		if (text == null) {
			text = GetComponent<Text> ();
		}		
		up ();		
	}
	
	public void up ()
	{
		if (text == null) {
			text = GetComponent<Text> ();
		}
		if (SaveData.english) {
			text.text = english;
		} else {
			text.text = japanese;
		}
		englishstate = SaveData.english;
	}
	
	// Update is called once per frame
	void Update ()
	{
		skip_c++;
		if (skip_c >= skip) {
			skip_c = 0;
			if (englishstate != SaveData.english) {
				englishstate = SaveData.english;
				if (englishstate) {
					text.text = english;
				} else {
					text.text = japanese;
				}
			}
		}
	}
}
