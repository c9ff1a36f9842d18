/*
 * Holds the text on a place-name sign; setText writes the given name into it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Map
{
	//地名を出す上タイル
	public class MapName : MonoBehaviour
	{
		public Text text_name;

		public void setText(string name)
		{
			text_name.text = name;
		}
	}
}
