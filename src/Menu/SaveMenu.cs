/*
 * Shows one line per save slot and saves to or loads from the slot tapped, according to the mode
 * given to init. init must run first, because it finds GameData and fills the texts. Loading an
 * empty slot only plays the cancel sound; loading a filled one loads it and starts the Game scene;
 * saving writes the slot, redraws the lines and shows a note.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
	//セーブとロードの画面　セーブ枠ごとにボタンがある
	public class SaveMenu : MonoBehaviour
	{
		public enum Mode
		{
			SAVE,
			LOAD
		}

		GameData gd;
		Mode mode;
		public Text[] text_slot;	//セーブ枠ごとの表示

		public void init(Mode mode)
		{
			gd = GameObject.Find("GameData").GetComponent<GameData>();
			this.mode = mode;
			upShow();
		}

		void upShow()
		{
			for (int i = 0; i < text_slot.Length; i++)
			{
				SaveDataShort sds = gd.csd.sdShort[i];
				string str = string.Empty + (i + 1) + ". ";
				if (sds.isNull())
				{
					str += SaveData.isJapanese() ? "データなし" : "No data";
				}
				else
				{
					// A filled slot reads, for example, "2. Lv3 Hp10/12 Mp4/5", with the map name
					// and play time on a second line.
					str += "Lv" + sds.lv + " Hp" + sds.hp + "/" + sds.hpMax + " Mp" + sds.mp + "/" + sds.mpMax;
					str += "\n" + gd.lib_mapn.getS(sds.mapID, SaveData.isJapanese() ? MapNameDataLib.Para.NAME : MapNameDataLib.Para.NAME_EN);
					str += " " + gd.getPlayTimeStr(sds.playTime);
				}
				text_slot[i].text = str;
			}
		}

		//セーブ枠のボタン　id=0～
		public void button_slot(int id)
		{
			if (mode == Mode.LOAD)
			{
				if (gd.csd.sdShort[id].isNull())
				{
					gd.seCancel();
					return;
				}
				gd.seOK();
				gd.load(id);
				Application.LoadLevel("Game");
			}
			else
			{
				gd.seOK();
				gd.save(id);
				upShow();
				Game.GameCtr.infoWindow("セーブしました", "Saved");
			}
		}

		public void button_cancel()
		{
			gd.seCancel();
			Destroy(gameObject);
		}
	}
}
