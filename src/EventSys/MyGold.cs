/*
 * Caches the GameData component found by object name, then writes its gold count into the Text
 * label whenever an Update-driven timer fires.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EventSys
{
	public class MyGold : MonoBehaviour 
	{
		GameData gd;
		public Text text_gold;

		// Use this for initialization
		void Start () 
		{
			gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			setGold (gd.getGold ());
		}

		// Update is called once per frame
		void Update () 
		{
			setGoldAuto ();
		}

		public void setGold(int x)      { text_gold.text = string.Empty + x; }

		public void show()               	{ this.gameObject.SetActive(true); }
		/// <summary>
		/// Deactivating also stops Update, so the label stops refreshing while hidden.
		/// </summary>
		public void off()                	{ this.gameObject.SetActive(false); }

		float setGoldAuto_c = 0f;
		void setGoldAuto ()
		{
			setGoldAuto_c += Time.deltaTime;
			if (setGoldAuto_c < 0.2f)
				return;
			// Resetting to zero drops any overshoot, so with 0.15 s frames the label refreshes
			// every 0.3 s.
			setGoldAuto_c = 0f;
			setGold (gd.getGold ());
		}
	}
}
