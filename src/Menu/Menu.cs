/*
 * UI panel behaviours. StatusMenu finds the GameData object and the player's MapChara by hierarchy
 * path in Start, then fills its texts once: level, HP/MP, power, guard and attack time with their
 * equipment bonuses, the four equipped item names, and gold. After that, only the play time is
 * refreshed, once per second. TitleMenu plays a sound and then either loads the Title scene or
 * closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
	public class StatusMenu : MonoBehaviour
	{
		GameData gd;
		MapChara player;
		Game.PlayerData playerD;
		ItemDataLib lib;
		public Text text_strength;
		public Text[] text_equip;
		public Text text_playTime;
		public Text text_gold;
		// Use this for initialization
		void Start ()
		{
				gd = GameObject.Find ("GameData").GetComponent<GameData> ();
				playerD = gd.sd.playerData;
				lib = gd.lib_i;
				// Needs an object path of Map/Event/Player holding a MapChara.
				player = GameObject.Find ("Map").transform.FindChild ("Event").FindChild ("Player").gameObject.GetComponent<MapChara> ();
				upShow ();
		}
	
		/// <summary>
		/// Starts above 1 so that the first Update shows the play time at once.
		/// </summary>
		float upPlayTimeShow_c = 99;
		// Update is called once per frame
		void Update ()
		{
				upPlayTimeShow ();
		}
	
		/// <summary>
		/// Runs only from Start, so values do not refresh while the menu is open. Bonuses come from
		/// PlayerData.getAllEquipPara, and the labels switch with SaveData.isJapanese.
		/// </summary>
		void upShow ()
		{
				string str = string.Empty;
				str += "Lv" + player.cdata.getP (Map.Chara.Para.LV);
				str += "\n";
				str += "Hp" + player.cdata.getHp () + "/" + player.cdata.getP (Map.Chara.Para.HPMAX) + "+" + playerD.getAllEquipPara (Map.Chara.Para.HP);
				str += "\n";
				str += "Mp" + player.cdata.getMp () + "/" + player.cdata.getP (Map.Chara.Para.MPMAX) + "+" + playerD.getAllEquipPara (Map.Chara.Para.MP);
				str += "\n";
				str += SaveData.isJapanese () ? "力" : "Power";
				str += string.Empty + player.cdata.getP (Map.Chara.Para.POWER) + "+" + playerD.getAllEquipPara (Map.Chara.Para.POWER);
				str += "\n";
				str += SaveData.isJapanese () ? "守" : "Guard";
				str += string.Empty + player.cdata.getP (Map.Chara.Para.GUARD) + "+" + playerD.getAllEquipPara (Map.Chara.Para.GUARD);
				str += "\n";
				str += SaveData.isJapanese () ? "攻撃時間" : "AttackTime";
				str += string.Empty + player.cdata.getPF (Map.Chara.ParaF.ATTACKTIME) + "-" + playerD.getAllEquipPara (Map.Chara.ParaF.ATTACKTIME);
				str += "\n";
				str += "\n";
				str += "Next" + player.cdata.getP (Map.Chara.Para.NEXTEXP);
				text_strength.text = str;
		
				Game.Item equip = null;
				equip = playerD.getEquipItem (Game.Item.Type.EQUIP_WEPON);
				// An empty (null) slot shows "none".
				text_equip [0].text = equip != null ? equip.getName () : "none";
				equip = playerD.getEquipItem (Game.Item.Type.EQUIP_SHIELD);
				text_equip [1].text = equip != null ? equip.getName () : "none";
				equip = playerD.getEquipItem (Game.Item.Type.EQUIP_SUB);
				text_equip [2].text =  equip != null ? equip.getName () : "none";
				equip = playerD.getEquipItem (Game.Item.Type.EQUIP_MAGIC);
				text_equip [3].text = equip != null ? equip.getName () : "none";
		
				text_gold.text = string.Empty + gd.getGold ();
	
		}
	
		public void button_end ()
		{
				gd.seCancel ();
				Destroy (gameObject);
		}

		public void button_save ()
		{
				gd.seOK ();
				// Opens the save and load prefab as a child of this menu, in SAVE mode.
				new MyWork ().loadInstantiateRect ("Prefabs/Menu/SaveAndLoad", transform, Vector3.zero).GetComponent<SaveMenu> ().init (SaveMenu.Mode.SAVE);
		}

		void upPlayTimeShow ()
		{
				upPlayTimeShow_c += Time.deltaTime;
				if (upPlayTimeShow_c < 1) {
						return;
				} else {
						upPlayTimeShow_c = 0;		
				}
				text_playTime.text = gd.getPlayTimeStr ();

		}
	}

	public class TitleMenu : MonoBehaviour
	{
		GameData gd;
		// Use this for initialization
		void Start ()
		{
				gd = GameObject.Find ("GameData").GetComponent<GameData> ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void button_title ()
		{
				gd.seOK ();
				gd.s.bgmStop ();
				// Music stops before the Title scene loads.
				Application.LoadLevel ("Title");
		}

		public void button_cancel ()
		{
				gd.seCancel ();
				Destroy (gameObject);
		}
	}
}
