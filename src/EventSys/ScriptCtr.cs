/*
 * Runs event scripts one command per Update as a small state machine held in static fields, so the
 * static startScript can be called from anywhere and a new request is ignored while another script
 * is active. Update drives three stages in order. loadScriptFile turns a pending request into a
 * loaded Data at index 0. script executes the line at index through the lazily built command
 * table. scriptLoop holds the script while a text, fade, particle, choice, shop or timed wait is
 * pending. Some commands expand into ordinary lines placed right after the current one, and branch
 * commands move index forward to marker lines such as ifEnd, select2, selectEnd or a label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Battle;
using Game;

namespace EventSys
{
	public class ScriptCtr : MonoBehaviour
	{
		/// <summary>
		/// Helper used here to load sprites and prefabs and to instantiate the shop under the
		/// canvas.
		/// </summary>
		private MyWork w;
		/// <summary>
		/// Looked up once in Start by the object name "GameData"; every save-data, item, gold and
		/// sound call in this class goes through it.
		/// </summary>
		private GameData gd;

		/// <summary>
		/// Scene references used by the commands: text system, illustration image, effect layer,
		/// player, map, camera, choice UI, gold display, canvas and menu button.
		/// </summary>
		public ScriptCtrData scriptCtrData;

		//initに渡す
		private Data data;

		/// <summary>
		/// Event object that started the script; text face and name lookup, killI, returnI and the
		/// ...My commands act on it.
		/// </summary>
		private static Object ob_ev;
		/// <summary>
		/// Request fields are static because startScript is static; they are written by startScript
		/// and read by the next loadScriptFile.
		/// </summary>
		private static int start_scriptFileID;
		/// <summary>
		/// When false, startScript leaves the GameCtr scene alone and REventOK does nothing.
		/// </summary>
		private static bool game_mode;//イベント用false

		//initの子で使う
		private int index;
		/// <summary>
		/// Set only by scriptFile so that script() returns right away after the chained load
		/// request; cleared when read.
		/// </summary>
		private bool breakCommandLoop_on;
		/// <summary>
		/// Each *_wait or *_on flag is set by the command that starts a pause and cleared by
		/// scriptLoop once its condition holds. The paired _ef, _ob or _shop field is the object
		/// scriptLoop polls.
		/// </summary>
		private bool text_wait;
		private bool efFadeCircle_wait;
		private EfFadeCircle efFadeCircle_ef;
		private bool efFade_wait;
		private EfFade efFade_ef;
		private bool efParticleWait_wait;
		private GameObject efParticleWait_ob;
		private bool shop_on;
		private Shop.Shop shop_shop;
		/// <summary>
		/// select_on lasts until a button is tapped, but select_now stays true after the tap so
		/// subTask can jump over the other choices; init and selectReset clear it.
		/// </summary>
		private bool select_on;
		private bool select_now;
		/// <summary>
		/// Seconds left in a timed pause; scriptLoop counts it down only while it is above 0.
		/// </summary>
		private float wait_c;
		/// <summary>
		/// Set with scene 3 by gotoLoop so script() stops after the current command instead of
		/// falling through.
		/// </summary>
		private bool gotoLoop_on;

		//state
		private static int scene = 0;
		//0 読み込みなし
		//1 読み込みイベントスクリプトファイル
		//2 読み込みイベントスクリプト
		//3 ループ・戻るイベントスクリプト

		//高速化-------
		private static Dictionary<string, int> cs = null;//commandStrings
		private static Dictionary<string, int> ct = null;//ifTag
		private static Dictionary<string, int> cu = null;//compareKigo
		//-------------

		// Use this for initialization
		void Start()
		{
			w = new MyWork();

			// Fails here if no object with that name carries a GameData.
			gd = GameObject.Find("GameData").GetComponent<GameData>();
		}

		// Update is called once per frame
		void Update()
		{
			// Order matters: a request loaded this frame runs its first line in the same frame,
			// and a pause started by that line is checked by scriptLoop in the same frame too.
			loadScriptFile();
			script();
			scriptLoop();
		}

		/// <summary>
		/// Default form switches GameCtr into its EVENT scene.
		/// </summary>
		public static void startScript(int scriptFileID, Object ob)
		{
			startScript(scriptFileID, ob, true);
		}

		public static void startScript(int scriptFileID, Object ob, bool gameCtr)
		{
			// Ignored unless idle (scene 0). scriptFile sets scene to 0 first so it can chain into
			// a new file.
			if (scene != 0) return;

			start_scriptFileID = scriptFileID;
			ob_ev = ob;
			// Scene 1 is picked up by loadScriptFile on an Update of a ScriptCtr.
			scene = 1;

			if (gameCtr)
				GameCtr.changeScene(GameCtr.Scene.EVENT);

			game_mode = gameCtr;
		}

		//選択ボタランのときに呼ばれる
		public static void startScriptBySelect(Object ob)
		{
			// Only objects whose start type is SELECT start their script this way; others are
			// ignored.
			if (ob.isStartType(Object.StartType.SELECT))
			{
				//選択したイベントを実行
				startScript(ob.scriptFileID, ob);
			}
		}

		/// <summary>
		/// True when no script is pending, running or paused.
		/// </summary>
		public bool isEnd()
		{
			if (scene == 0)
				return true;

			return false;
		}

		void loadScriptFile()
		{
			if (scene != 1)
				return;

			// init runs after the load so a choice left open by the previous script does not carry
			// over.
			data = new Data(start_scriptFileID);
			index = 0;
			scene = 2;
			init();
			REventOK(start_scriptFileID);
		}

		private void REventOK(int id)
		{
			if (!game_mode) return;//イベントモードに入らないので,デバックルームのイベント用

			// IDs from 1 up to getREventCompNumMax inclusive count as rare events; reaching one
			// marks it in gd and shows a message bar with a sound.
			if (id > 0 && id <= gd.getREventCompNumMax())
			{
				//レアイベントの場合
				gd.setREventOK(id);

				string text = "ムフフイベント達成！";

				if (!SaveData.isJapanese())
					text = "Got Sexy event!";

				SmallTextBar.add(text);
				gd.s.se("sound/se/Game/revent");
			}
		}

		private void init()
		{
			// A script that ends with end while a choice is still open, as in the inn's first
			// branch, leaves select_now true; clearing it here stops subTask from skipping at the
			// first select-named line of the next script.
			select_now = false;
		}

		void script()
		{
			// Exactly one line is executed per call, so a script without pauses advances one
			// command per frame.
			if (scene != 2) return;

			Data.Line line = data.getLine(index);
			// index is advanced before executing, so commands that insert lines at index place
			// them right after the current line, and skip and gotoLabel start scanning from the
			// next line.
			index++;

			// A null line means execution ran past the end, which ends the script like end does.
			if (line == null)
			{
				scriptEnd();
				return;
			}

			// Runs before dispatch: text boxes close, fade-out overlays end and choice skipping
			// happens before this line's own command executes.
			subTask(line);

			string command = line.command;
			//高速化-------------------------------------------------
			if (cs == null)
			{
				// Built once on first use and shared by all instances. Its 63 entries (0 to 62)
				// map each command name to a switch case, so dispatch is one hash lookup.
				cs = new Dictionary<string, int>(63);
				cs.Add("text"                 , 0);
				cs.Add("illust"               , 1);
				cs.Add("illustOff"            , 2);
				cs.Add("efScreenBlink"        , 3);
				cs.Add("efScreenShake"        , 4);
				cs.Add("efFadeOutCircle"      , 5);
				cs.Add("efFadeInCircle"       , 6);
				cs.Add("efFadeOut"            , 7);
				cs.Add("efFadeIn"             , 8);
				cs.Add("efParticle"           , 9);
				cs.Add("efParticleWait"       , 10);
				cs.Add("itemGet"              , 11);
				cs.Add("itemGetSet"           , 12);
				cs.Add("itemGetSetNotKill"    , 13);
				cs.Add("itemUse"              , 14);
				cs.Add("goldGet"              , 15);
				cs.Add("goldUse"              , 16);
				cs.Add("allRecover"           , 17);
				cs.Add("bgm"                  , 18);
				cs.Add("bgmStop"              , 19);
				cs.Add("bgmReplay"            , 20);
				cs.Add("se"                   , 21);
				cs.Add("showGold"             , 22);
				cs.Add("offGold"              , 23);
				cs.Add("scriptFile"           , 24);
				cs.Add("shopSet"              , 25);
				cs.Add("shop"                 , 26);
				cs.Add("inn"                  , 27);
				cs.Add("innNumCount"          , 28);
				cs.Add("mapChange"            , 29);
				cs.Add("map"                  , 30);
				cs.Add("select"               , 31);
				cs.Add("selectReset"          , 32);
				cs.Add("ifSwitchOn"           , 33);
				cs.Add("ifSwitchOff"          , 34);
				cs.Add("ifHaveItem"           , 35);
				cs.Add("ifNotHaveItem"        , 36);
				cs.Add("ifVariable"           , 37);
				cs.Add("ifGold"               , 38);
				cs.Add("ifBossDead"           , 39);
				cs.Add("ifBossNotDead"        , 40);
				cs.Add("ifInnNum"             , 41);
				cs.Add("ifComplete"           , 42);
				cs.Add("ifSecret"             , 43);
				cs.Add("variable"             , 44);
				cs.Add("goto"                 , 45);
				cs.Add("label"                , 46);
				cs.Add("killI"                , 47);
				cs.Add("returnI"              , 48);
				cs.Add("kill"                 , 49);
				cs.Add("return"               , 50);
				cs.Add("offShow"              , 51);
				cs.Add("onShow"               , 52);
				cs.Add("offShowMy"            , 53);
				cs.Add("onShowMy"             , 54);
				cs.Add("changeImg"            , 55);
				cs.Add("changeImgMy"          , 56);
				cs.Add("ngMenu"               , 57);
				cs.Add("okMenu"               , 58);
				cs.Add("title"                , 59);
				cs.Add("wait"                 , 60);
				cs.Add("end"                  , 61);
				cs.Add(""                     , 62);
			}
			//-------------------------------------------------
			int csInt;
			// Names not in the table, such as ifEnd, select2 and selectEnd, do nothing when
			// reached and serve only as targets for skip. A null command skips the switch as well.
			if (command != null && cs.TryGetValue(command, out csInt))
			{
				switch (csInt)
				{
				//text-------------------------
				case 0:
				{
					int faceID = 0;
					string name = "";

					// With "on", the face is the starting event's charaImgID and the speaker name
					// is read from the tables below at that same index. IDs without an entry give
					// a null name, and the ID must be below 1000. For example, charaImgID 58 gives
					// face 58 and the entry at 58 in the chosen language.
					if (line.isPIndex(2) && line.getP(2).Equals("on"))
					{
						int charaImgID = ob_ev.gameObject.GetComponent<MapChara>().charaImgID;
						faceID = charaImgID;

						string[] names = new string[1000];
						names[1] = "チッポケ";

						names[50] = "青年";
						names[51] = "おじさん";
						names[52] = "老人";
						names[53] = "少年";
						names[54] = "旅の戦士";

						names[55] = "鳥";
						names[56] = "ネコ";
						names[57] = "イヌ";

						names[58] = "道具屋";
						names[59] = "宿屋";

						names[60] = "王";
						names[61] = "大臣";
						names[62] = "兵士";

						names[100] = "スライム";
						names[101] = "ネズミセンシ";
						names[107] = "ダークタコ";
						names[108] = "ブタセンシ";
						names[113] = "カエルセンシ";
						names[125] = "ウシセンシ";

						names[999] = "？？？";

						// English
						string[] engName = new string[1000];
						engName[1] = "Tippoke";

						engName[50] = "Man";
						engName[51] = "Mister";
						engName[52] = "Old man";
						engName[53] = "Boy";
						engName[54] = "Warrior";

						engName[55] = "Bird";
						engName[56] = "Cat";
						engName[57] = "Dog";

						engName[58] = "Shop";
						engName[59] = "Inn";

						engName[60] = "King";
						engName[61] = "Minister";
						engName[62] = "Knight";

						engName[100] = "Slime";
						engName[101] = "Mouse warrior";
						engName[107] = "Dark oct";
						engName[108] = "Pig warrior";
						engName[113] = "Frog warrior";
						engName[125] = "Cow warrior";

						engName[999] = "?????";

						if (SaveData.isJapanese())
							name = names[charaImgID];
						else
							name = engName[charaImgID];
					}
					else
					{
						// Manual form: p3 is the face ID and p4 or p5 the Japanese or English
						// name; only p4's presence is checked. The inn's sleep line passes
						// "manual", "1" and the player's name twice.
						if (line.isPIndex(3))
							faceID = line.getPInt(3);

						if (line.isPIndex(4))
							name = SaveData.isJapanese() ? line.getP(4) : line.getP(5);
					}

					// p0 holds the Japanese body text and p1 the English.
					if (SaveData.isJapanese())
						text(line.getP(0), faceID, name);
					else
						text(line.getP(1), faceID, name);
				}
				break;

				//illust-------------------------
				case 1:	illust(line.getPInt(0)); break;

				case 2:	illustOff(); break;

				//ef-------------------------
				case 3:	efScreenBlink(); break;

				case 4:	efScreenShake(); break;

				case 5:	efFadeCircle(false); break;

				case 6:	efFadeCircle(true); break;

				case 7:	efFade(false); break;

				case 8:	efFade(true); break;

				case 9:	efParticle(line.getP(0), line.getPInt(1)); break;

				case 10: efParticleWait(line.getP(0), line.getPInt(1)); break;

				//item-------------------------
				case 11: //アイテムゲット
				{
					// The item count is optional and defaults to 1; the same rule applies to the
					// next three item commands.
					int itemNum = 1; if (line.isPIndex(1)) itemNum = line.getPInt(1);
					itemGet(line.getPInt(0), itemNum);
				}
				break;

				case 12: //アイテムゲットと消去
				{
					int itemNum = 1; if (line.isPIndex(1)) itemNum = line.getPInt(1);
					itemGetSet(line.getPInt(0), itemNum, true);
				}
				break;

				case 13: //アイテムゲットと消去,killIをしない
				{
					int itemNum = 1; if (line.isPIndex(1)) itemNum = line.getPInt(1);
					itemGetSet(line.getPInt(0), itemNum, false);
				}
				break;

				case 14: //アイテム消費
				{
					int itemNum = 1; if (line.isPIndex(1)) itemNum = line.getPInt(1);
					itemUse(line.getPInt(0), itemNum);
				}
				break;

				//gold-------------------------
				case 15: goldGet(line.getPInt(0)); break;

				case 16: goldUse(line.getPInt(0)); break;

				case 17: allRecover(); break;

				//music-------------------------
				case 18: bgm(line.getP(0)); break;

				case 19: bgmStop(); break;

				case 20: bgmReplay(); break;

				case 21: se(line.getP(0)); break;

				//other-------------------------
				case 22: showGold(true); break;

				case 23: showGold(false); break;

				case 24: scriptFile(line.getPInt(0)); break;

				case 25: //shopSet(shopIndex, itemId);
				{
					// Every parameter after the shop ID is passed as an item ID string; a line
					// with only the shop ID gives an empty list.
					string[] p = new string[line.para.Length - 1];
					for (int i = 0; i < p.Length; i++)
						p[i] = line.para[i + 1];

					shopSet(line.getPInt(0), p);
				}
				break;

				case 26: //shop(shopIndex, itemId);
				{
					string[] p = new string[line.para.Length - 1];
					for (int i = 0; i < p.Length; i++)
						p[i] = line.para[i + 1];

					shop(line.getPInt(0), p);
				}
				break;

				case 27: inn(line.getPInt(0)); break;

				case 28: innNumCount(); break;

				case 29: mapChange(line.getPInt(0), line.getPInt(1), line.getPInt(2)); break;

				case 30: map(line.getPInt(0), line.getPInt(1), line.getPInt(2)); break;

				case 31: select(line.para); break;

				case 32: selectReset(); break;

				//if-----------------------
				case 33: ifSwitchOn(line.getPInt(0)); break;

				case 34: ifSwitchOff(line.getPInt(0)); break;

				case 35: //ifHaveItem(itemID, itemNum);
				{
					// All parameters are converted with getPInt; ifHaveItem reads them as ID and
					// count pairs, ifNotHaveItem as a plain ID list.
					int[] p = new int[line.para.Length];
					for (int i = 0; i < p.Length; i++)
						p[i] = line.getPInt(i);

					ifHaveItem(p);
				}
				break;

				case 36: //ifNotHaveItem(itemID);
				{
					int[] p = new int[line.para.Length];
					for (int i = 0; i < p.Length; i++)
						p[i] = line.getPInt(i);

					ifNotHaveItem(p);
				}
				break;

				case 37: ifVariable(line.getPInt(0), line.getP(1), line.getPInt(2)); break;

				case 38: ifGold(line.getP(0), line.getPInt(1)); break;

				case 39: ifBossDead(line.getPInt(0)); break;

				case 40: ifBossNotDead(line.getPInt(0)); break;

				case 41: ifInnNum(line.getPInt(0), line.getP(1), line.getPInt(2)); break;

				case 42: ifComplete(); break;

				case 43: ifSecret(); break;

				//variable-------------------------
				case 44: variable(line.getPInt(0), line.getP(1), line.getPInt(2)); break;

				//goto-------------------------
				case 45: gotoo(line.getP(0)); break;

				// Labels do nothing when reached; gotoLabel finds them by scanning.
				case 46: break;

				case 47: killI(); break;

				case 48: returnI(); break;

				case 49: kill(line.getPInt(0)); break;

				case 50: returnKill(line.getPInt(0)); break;

				//show-------------------------
				case 51: changeShow(line.getPInt(0), false); break;

				case 52: changeShow(line.getPInt(0), true); break;

				// The ...My variants target the event that started the script.
				case 53: changeShow(ob_ev.eventID, false); break;

				case 54: changeShow(ob_ev.eventID, true); break;

				//img-------------------------
				case 55: changeImg(line.getPInt(0), line.getPInt(1)); break;

				case 56: changeImg(ob_ev.eventID, line.getPInt(0)); break;

				//button-------------------------
				case 57: ngMenu(true); break;

				case 58: ngMenu(false); break;

				//title-------------------------
				case 59: title(); break;

				//other-------------------------
				case 60: wait(line.getPF(0)); break;

				case 61: end(); break;

				case 62: break;//何もしない
				}
			}
			//-------------------------------------------------------

			if (breakCommandLoop_on)
			{
				breakCommandLoop_on = false;
				return;
			}

			// scene is now 3, and Update's own scriptLoop call polls the new pause right after
			// script() returns.
			if (gotoLoop_on)
			{
				gotoLoop_on = false;
				return;
			}

			//コマンドの内容によっては、 下に書いていても実行されない
			scriptLoop();
		}

		void scriptEnd()
		{
			// Wait flags are not cleared here; only scene and the text box are reset.
			scene = 0;

			if (scriptCtrData.textSys.isWaitText())
				scriptCtrData.textSys.close();
		}

		void subTask(Data.Line line)
		{
			// 何かコマンド実行関係-----------
			if (scriptCtrData.textSys.isWaitText() && !line.command.Equals("text"))
				scriptCtrData.textSys.close();

			// Fade-out overlays stay on screen after finishing until a line whose name contains
			// "efFadeIn" arrives. That matches both efFadeIn and efFadeInCircle, so either one
			// ends both kinds of dark overlay before the fade in starts.
			if (efFadeCircle_ef != null && efFadeCircle_ef.isType(EfFadeCircle.Type.OUT) && line.command.IndexOf("efFadeIn") >= 0)
			{
				efFadeCircle_ef.end();
				efFadeCircle_ef = null;
			}

			if (efFade_ef != null && efFade_ef.isType(EfFade.Type.OUT) && line.command.IndexOf("efFadeIn") >= 0)
			{
				efFade_ef.end();
				efFade_ef = null;
			}

			// select飛ばし----------------
			if (select_now && line.command.IndexOf("select") >= 0 && !line.command.Equals("selectReset"))
			{
				select_now = false;

				if (!line.command.Equals("selectEnd"))
					skip("selectEnd");
			}
		}

		void skip(string command)
		{
			// Forward-only search for an exact command name; index lands on the line after it. A
			// null line ends the script, and no match leaves index unchanged.
			for (int i = index; i < data.getCount(); i++)
			{
				Data.Line line = data.getLine(i);

				if (line == null)
				{
					scriptEnd();
					break;
				}

				if (line.command.Equals(command))
				{
					index = i + 1;
					break;
				}
			}
		}

		// 機能------------------
		void breakCommandLoop()
		{
			breakCommandLoop_on = true;
		}

		// command------------------
		void text(string text, int faceID, string name)
		{
			// Pauses the script until textSys.isWaitText() reports true; the box is later closed
			// by subTask or scriptEnd.
			scriptCtrData.textSys.addText(text, faceID, name);

			text_wait = true;
			gotoLoop();
		}

		void illust(int id)
		{
			// Loads a sprite by numeric suffix, e.g. id 3 loads Images/Event/Pictures/pic3.
			scriptCtrData.img_illust.sprite = w.loadRSprite("Images/Event/Pictures/pic" + id);
			scriptCtrData.img_illust.gameObject.SetActive(true);
		}

		void illustOff()
		{
			scriptCtrData.img_illust.gameObject.SetActive(false);
		}

		//new----------------------------
		void efScreenBlink()
		{
			//一瞬暗くして明るく戻す
			efFade(true);
			// efFade has already set the wait flag, so the script resumes when this shortened
			// 0.3-second fade in finishes.
			efFade_ef.time = 0.3f;
		}

		void efScreenShake()
		{
			//カメラを揺らして止まるまで待つ
			GOEffectShake ef = Camera.main.gameObject.AddComponent<GOEffectShake>();
			ef.range = 0.2f;
			ef.time = 0.5f;
			// Waiting for the shake's own time resumes the script when the shake is meant to stop.
			wait(ef.time);
		}

		void efFadeCircle(bool fadeIn)
		{
			efFadeCircle_wait = true;

			GameObject ob = (GameObject) GameObject.Instantiate(w.loadR("Prefabs/Event/Ef_fade_circle"));
			EfFadeCircle fc = ob.GetComponent<EfFadeCircle>();
			if (fadeIn)
				fc.fadeIn(scriptCtrData.efLayer);
			else
				fc.fadeOut(scriptCtrData.efLayer);
			// Kept so scriptLoop can poll completion and subTask can end a finished fade out.
			efFadeCircle_ef = fc;
			ob.SetActive(true);
			gotoLoop();
		}

		void efFade(bool fadeIn)
		{
			efFade_wait = true;

			GameObject ob = (GameObject)GameObject.Instantiate(w.loadR("Prefabs/Event/Ef_fade"));
			EfFade fc = ob.GetComponent<EfFade>();
			if (fadeIn)
				fc.fadeIn(scriptCtrData.efLayer);
			else
				fc.fadeOut(scriptCtrData.efLayer);
			efFade_ef = fc;
			ob.SetActive(true);
			gotoLoop();
		}

		GameObject efParticle(string particleName, int posEventID)
		{
			// A posEventID of 0 or less uses the origin for x and z. y always keeps the prefab's
			// own height; for example, posEventID 5 gives event 5's x and z with the prefab's y.
			Vector3 pos = Vector3.zero;
			if (posEventID > 0)
				pos = getObject(posEventID).transform.position;

			GameObject ob = (GameObject)GameObject.Instantiate(w.loadR("Prefabs/Particles/" + particleName));
			ob.transform.localScale = Vector3.one;

			pos.y = ob.transform.position.y;
			ob.transform.position = pos;
			ob.SetActive(true);

			return ob;
		}

		void efParticleWait(string particleName, int posEventID)
		{
			// The pause ends when the particle object is destroyed and compares equal to null.
			efParticleWait_ob = efParticle(particleName, posEventID);

			efParticleWait_wait = true;
			gotoLoop();
		}

		// item------------------
		void itemGet(int itemID, int num)
		{
			gd.sd.playerData.addItem(itemID, num);
		}

		void itemGetSet(int itemID, int num, bool kill)
		{
			string[] p = new string[0];

			//i=command----
			int i = index;

			//tmp_se1------
			p = new string[1];
			p[0] = "itemGet";
			data.addLine(new Data.Line("se", p), i);
			i++;

			//text---------
			string num_text = "";
			if (num > 1) num_text = "x" + num;

			p = new string[2];
			p[0] = gd.lib_i.getS(itemID, ItemDataLib.Para.NAME) + num_text + "を手に入れた！";
			p[1] = "Get " + gd.lib_i.getS(itemID, ItemDataLib.Para.NAME_EN) + " " + num_text + "!";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//itemGet------
			p = new string[2];
			p[0] = ""+itemID;
			p[1] = ""+num;
			data.addLine(new Data.Line("itemGet", p), i);
			i++;

			//killI--------
			if (kill)
			{
				p = new string[1];
				p[0] = "";
				data.addLine(new Data.Line("killI", p), i);
				i++;
			}
		}

		void itemUse(int itemID, int num)
		{
			gd.sd.playerData.useItem(itemID, num);
		}

		// gold------------------
		void goldGet(int x)
		{
			gd.addGold(x);
		}

		void goldUse(int x)
		{
			// Spending is a negative addGold; nothing here checks the balance first.
			gd.addGold(-x);
		}

		// message------------------
		void allRecover()
		{
			scriptCtrData.player.recoverHp(100);
			scriptCtrData.player.recoverMp(100);
		}

		// music------------------
		void bgm(string name)
		{
			gd.s.bgm("sound/bgm/Game/Event/" + name);
		}

		void bgmStop()
		{
			gd.s.bgmPause();
		}

		void bgmReplay()
		{
			gd.s.bgmReplay();
		}

		void se(string name)
		{
			gd.s.se("sound/se/Game/Event/" + name);
		}

		// other------------------
		void showGold(bool enabled)
		{
			if (enabled)
				scriptCtrData.myGold.show();
			else
				scriptCtrData.myGold.off();
		}

		void scriptFile(int id)
		{
			// Resetting scene lets startScript's idle guard pass. The new file, with the same
			// event object and mode, is loaded by loadScriptFile on the next Update.
			scene = 0;
			startScript(id, ob_ev, game_mode);
			breakCommandLoop();
		}

		void shopSet(int shopID, string[] itemIDs)
		{
			string[] p = new string[0];

			//i=command----
			int i = index;

			//text---------
			p = new string[3];
			p[0] = "いらっしゃい。道具屋です。";
			p[1] = "This is Shop. ";
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//shop---------
			p = new string[itemIDs.Length + 1];
			p[0] = "" + shopID;
			for (int j = 1; j < p.Length; j++)
			{
				p[j] = itemIDs[j - 1];
			}
			data.addLine(new Data.Line("shop", p), i);
			i++;

			//text---------
			p = new string[3];
			p[0] = "毎度～。";
			p[1] = "Thanks.";
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;
		}

		void shop(int shopID, string[] itemIDs)
		{
			// The shop is placed at the centre of the canvas; scriptLoop resumes once the shop
			// object has been destroyed.
			GameObject ob = w.loadInstantiate("Prefabs/Event/Shop", scriptCtrData.canvas.transform, Vector3.zero);
			ob.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
			shop_shop = ob.GetComponent<Shop.Shop>();
			shop_shop.init(itemIDs, shopID);
			shop_on = true;
			gotoLoop();
		}

		void inn(int gold)
		{
			string text0 = "";
			string text1 = "";

			text0 = "宿屋です。お泊りになりますか？";
			text1 = "This is Inn. Would you like your stay? ";

			//i=command----
			int i = index;

			//text---------
			string[] p = new string[0];
			p = new string[3];
			p[0] = text0;
			p[1] = text1;
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//showGold-----
			data.addLine(new Data.Line("showGold", null), i);
			i++;

			//text---------
			text0 = "" + gold + "ゴールドになります。";
			text1 = "Need" + gold + " Gold.";
			p = new string[3];
			p[0] = text0;
			p[1] = text1;
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//select-------
			text0 = "泊まる(" + gold + "ｺﾞｰﾙﾄﾞ)";
			text1 = "Yes(" + gold + "Gold)";
			p = new string[4];
			p[0] = text0;
			p[1] = text1;
			p[2] = "やめる";
			p[3] = "No";
			data.addLine(new Data.Line("select", p), i);
			i++;

			//offGold------
			data.addLine(new Data.Line("offGold", null), i);
			i++;

			// The branch runs when gold is below the price. For a price of 50 and 30 gold, the
			// refusal and end run; with 80 gold, skipIfEnd jumps to goldUse.
			p = new string[2];
			p[0] = "<";
			p[1] = ""+gold;

			data.addLine(new Data.Line("ifGold", p), i);
			i++;

			text0 = "ゴールドが足りません。また来てくださいね。";
			text1 = "Gold is not enough. See you please come.";
			p = new string[3];
			p[0] = text0;
			p[1] = text1;
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//offGold------
			data.addLine(new Data.Line("offGold", null), i);
			i++;

			//end---------------
			data.addLine(new Data.Line("end", null), i);
			i++;

			//ifEnd---------------
			data.addLine(new Data.Line("ifEnd", null), i);
			i++;

			//suitori
			p = new string[1];
			p[0] = "" + gold;
			data.addLine(new Data.Line("goldUse", p), i);
			i++;

			//innNumCount
			p = new string[1];
			p[0] = "";
			data.addLine(new Data.Line("innNumCount", p), i);
			i++;

			//text---------------
			text0 = "ゆっくりしていってくださいね。";
			text1 = "But please go slowly.";
			p = new string[3];
			p[0] = text0;
			p[1] = text1;
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//bgmStop
			data.addLine(new Data.Line("bgmStop", null), i);
			i++;

			//se
			p = new string[1];
			p[0] = "poke_inn2";
			data.addLine(new Data.Line("se", p), i);
			i++;

			//efFadeOut
			data.addLine(new Data.Line("efFadeOut", null), i);
			i++;

			//text---------------
			p = new string[6];
			p[0] = "Zzz.....";
			p[1] = "Zzz.....";
			p[2] = "manual";
			p[3] = "1";
			p[4] = scriptCtrData.player.cdata.getName();
			p[5] = scriptCtrData.player.cdata.getName();
			data.addLine(new Data.Line("text", p), i);
			i++;

			//allRecover
			data.addLine(new Data.Line("allRecover", p), i);
			i++;

			//efFadeIn
			data.addLine(new Data.Line("efFadeIn", p), i);
			i++;

			//bgmReplay
			data.addLine(new Data.Line("bgmReplay", null), i);
			i++;

			//text---------------
			text0 = "また来てくださいね。";
			text1 = "See you please come.";
			p = new string[3];
			p[0] = text0;
			p[1] = text1;
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//end---------------
			data.addLine(new Data.Line("end", null), i);
			i++;


			//select2------
			data.addLine(new Data.Line("select2", null), i);
			i++;

			//offGold------
			data.addLine(new Data.Line("offGold", null), i);
			i++;

			//text---------------
			text0 = "今度は泊まってくださいね。";
			text1 = "Please, stayed next time.";
			p = new string[3];
			p[0] = text0;
			p[1] = text1;
			p[2] = "on";
			data.addLine(new Data.Line("text", p), i);
			i++;

			//end----------
			data.addLine(new Data.Line("selectEnd", null), i);
			i++;
		}

		void innNumCount()
		{
			// Counts stays at the current map; ifInnNum reads this counter.
			gd.sd.mapData[Map.Map.mapID].addInnNum();
		}

		void mapChange(int mapID, int x, int y)
		{
			// Inserts five lines at index through index+4: entry sound, circle fade out, map, a
			// 0.5-second wait, circle fade in. The fade-in line also ends the out overlay through
			// subTask.
			string[] p = new string[0];

			//se1----------
			p = new string[1];
			p[0] = "intoTown";
			data.addLine(new Data.Line("se", p), index);

			//efFadeOut----
			data.addLine(new Data.Line("efFadeOutCircle", null), index + 1);

			//map----------
			p = new string[3];
			p[0] = "" + mapID;
			p[1] = "" + x;
			p[2] = "" + y;
			data.addLine(new Data.Line("map", p), index + 2);

			//wait---------
			p = new string[1];
			p[0] = "0.5";
			data.addLine(new Data.Line("wait", p), index + 3);

			//efFadeIn-----
			data.addLine(new Data.Line("efFadeInCircle", null), index + 4);
		}

		void map(int mapID, int x, int y)
		{
			scriptCtrData.player.cdata.setPos(x, y);
			scriptCtrData.map.loadMapSet(mapID);
			// Refreshed so getObject searches the newly loaded map's events.
			scriptCtrData.eventP = scriptCtrData.map.eventP;
			scriptCtrData.cameraCtr.setPosTarget();
			scriptCtrData.player.gameObject.GetComponent<MoveByPlayer>().moveStop();
		}

		// select-----------------
		void select(string[] titles)
		{
			// select_now stays set after the tap so subTask can skip the unchosen branches.
			scriptCtrData.selectSet.show(titles);
			select_on = true;
			select_now = true;
			gotoLoop();
		}

		void selectReset()
		{
			select_now = false;
		}

		// if-----------------
		void ifSwitchOn(int switchID)
		{
			// Any nonzero variable counts as on; a false test jumps past the next ifEnd.
			if (gd.sd.eventVariables[switchID] == 0)
				skipIfEnd();
		}

		void ifSwitchOff(int switchID)
		{
			if (gd.sd.eventVariables[switchID] != 0)
				skipIfEnd();
		}

		void ifHaveItem(int[] x)//itemID itemNum
		{
			// Parameters are ID and count pairs; a lone ID means count 1. For [10,2,11,1] the
			// block runs only with at least 2 of item 10 and at least 1 of item 11.
			if (x.Length == 1)
				x = new int[2] { x[0], 1 };//個数指定されてなかったら,x[1] = 1

			bool haveItem = true;
			for (int i = 0; i < x.Length; i += 2)
			{
				Item item = new Item(gd.lib_i, x[i]);
				int itemNum = gd.sd.playerData.getItemNum(item);
				if (itemNum < x[i + 1])
				{
					haveItem = false;
					break;
				}
			}

			if (haveItem)
			{
				//そのまま何もしないで次の行に   
			}
			else
			{
				skipIfEnd();
			}
		}

		void ifNotHaveItem(int[] x)
		{
			// Holding even one of any listed item skips the block.
			bool notHaveItem = true;

			for (int i = 0; i < x.Length; i++)
			{
				Item item = new Item(gd.lib_i, x[i]);
				int itemNum = gd.sd.playerData.getItemNum(item);
				if (itemNum > 0)
				{
					notHaveItem = false;
					break;
				}
			}

			if (notHaveItem)
			{
				//そのまま何もしないで次の行に   
			}
			else
			{
				skipIfEnd();
			}
		}

		void ifVariable(int variableID, string kigo, int value)
		{
			if (isCheckValue(kigo, gd.sd.eventVariables[variableID], value))
			{
				//checkずみ
			}
			else
			{
				skipIfEnd();
			}
		}

		bool isCheckValue(string kigo, int baseX, int x)
		{
			// The stored value is on the left. An unknown operator returns false, so the block is
			// skipped.
			switch (kigo)
			{
			case "==": return (baseX == x);
			case ">":  return (baseX > x);
			case "<":  return (baseX < x);
			case ">=": return (baseX >= x);
			case "<=": return (baseX <= x);
			case "!=": return (baseX != x);
			}
			return false;
		}

		void skipIfEnd()
		{
			skip("ifEnd");
		}

		void ifGold(string kigo, int value)
		{
			if (isCheckValue(kigo, gd.getGold(), value))
			{
				//checkずみ
			}
			else
			{
				skipIfEnd();
			}
		}

		bool isBossDead(int mapID)
		{
			// A boss counts as dead when bossAF has any entry for that map ID.
			foreach (Battle.Battle.EnemyAliveFlag data in gd.sd.bossAF)
			{
				if (data.mapID == mapID)
					return true;
			}
			return false;
		}

		void ifBossDead(int mapID)
		{
			if (!isBossDead(mapID))
				skipIfEnd();
		}

		void ifBossNotDead(int mapID)
		{
			if (isBossDead(mapID))
				skipIfEnd();
		}

		void ifInnNum(int mapID, string kigo, int value)
		{
			// Reads the stay counter of the given map, not necessarily the current one.
			if (isCheckValue(kigo, gd.sd.mapData[mapID].getInnNum(), value))
				return;

			skipIfEnd();
		}

		void ifComplete()
		{
			if (gd.isREventComp())
				return;

			skipIfEnd();
		}

		void ifSecret()
		{
			// When both checks pass, the block runs and ID 24 is marked through setREventOK;
			// otherwise the block is skipped.
			if (gd.isREventComp() && gd.isREventSecret())
			{
				gd.setREventOK(24);
			}
			else
				skipIfEnd();
		}

		void variable(int eventVID, string kigo, int value)
		{
			// Updates a shared event variable in place; an unknown operator leaves it unchanged.
			// For example, "+" with 3 on a value of 2 stores 5.
			switch (kigo)
			{
			case "+": gd.sd.eventVariables[eventVID] += value; break;
			case "-": gd.sd.eventVariables[eventVID] -= value; break;
			case "*": gd.sd.eventVariables[eventVID] *= value; break;
			case "/": gd.sd.eventVariables[eventVID] /= value; break;
			case "%": gd.sd.eventVariables[eventVID] %= value; break;
			case "=": gd.sd.eventVariables[eventVID] = value; break;
			}
		}

		void gotoo(string labell)
		{
			gotoLabel(labell);
		}

		void gotoLabel(string labell)
		{
			string tag = "label";

			// Searches forward only from the next line for a label whose first parameter matches.
			// Earlier labels are not found, and no match leaves index unchanged.
			for (int i = index; i < data.getCount();i++)
			{
				Data.Line line = data.getLine(i);

				if (line == null)
				{
					scriptEnd();
					break;
				}

				if (line.command.Equals(tag))
				{
					if (line.getP(0).Equals(labell))
					{
						index = i + 1;
						break;
					}
				}
			}
		}

		void label(string labell)
		{
			//何もしない 例)ラベル名のコメントを入れとくとか
		}

		void killI()
		{
			int evID = ob_ev.eventID;
			// Marks the starting event dead in the current map's save data and removes its NPC at
			// once.
			gd.sd.mapData[Map.Map.mapID].setEventDead(evID);
			ob_ev.gameObject.GetComponent<MapChara>().npcDel(); 
		}

		void returnI()
		{
			int evID = ob_ev.eventID;
			// Only the saved flag is changed; nothing is shown again here.
			gd.sd.mapData[Map.Map.mapID].setEventRevive(evID);
		}

		void kill(int id)
		{
			gd.sd.mapData[Map.Map.mapID].setEventDead(id);
			Object ob = getObject(id);
			// The dead flag is saved even when the event is not on the loaded map.
			if (ob == null) return;
			ob.gameObject.GetComponent<MapChara>().npcDel();
		}

		void returnKill(int id)
		{
			gd.sd.mapData[Map.Map.mapID].setEventRevive(id);
		}

		void changeShow(int eventID, bool show)
		{
			Object ob = getObject(eventID);
			if (ob == null) return;

			ob.gameObject.GetComponent<MapChara>().changeShow(show);
		}

		Object getObject(int eventID)
		{
			// Filled lazily from the map when unset; lookup is a linear search that returns null
			// when no event has the ID.
			if (scriptCtrData.eventP == null)
				scriptCtrData.eventP = scriptCtrData.map.eventP;


			foreach (Object ob in scriptCtrData.eventP.list_eo)
			{
				if (ob.eventID == eventID)
				{
					return ob;
				}
			}

			return null;
		}

		void changeImg(int eventID, int imgID)
		{
			Object ob = getObject(eventID);
			if (ob == null) return;

			ob.gameObject.GetComponent<MapChara>().changeImg(imgID);				
		}

		void ngMenu(bool b)
		{
			// ngMenu(true) disables the menu button and ngMenu(false) enables it.
			scriptCtrData.button_menu.interactable = !b;
		}

		void title()
		{
			gd.s.bgmStop();

			// Ends the script before loading the Title scene so the static scene state is idle
			// afterwards.
			scriptEnd();
			Application.LoadLevel("Title");
		}

		//other------------------------
		void wait(float time)
		{
			// For example, 0.5 at about 60 frames per second resumes after roughly 30 frames.
			wait_c = time;
			gotoLoop();
		}

		void end()
		{
			scriptEnd();
		}

		void gotoLoop()
		{
			gotoLoop_on = true;
			// Entering scene 3 stops script() and hands each frame to scriptLoop until
			// returnScript sets scene 2.
			scene = 3;
		}

		void returnScript()
		{
			scene = 2;
		}

		void scriptLoop()
		{
			// Each pending condition is checked on its own, and any one that is met returns the
			// script to scene 2.
			if (scene != 3)
				return;

			if (text_wait)
				if (scriptCtrData.textSys.isWaitText())
				{
					text_wait = false;
					returnScript();
				}

			if (wait_c > 0)
			{
				wait_c -= Time.deltaTime;

				if (wait_c <= 0)
				{
					returnScript();
				}
			}

			if (efFadeCircle_wait)
				if (efFadeCircle_ef.isEnd())
				{
					// A finished fade in is removed at once; a finished fade out stays until
					// subTask sees a fade-in line.
					if (efFadeCircle_ef.isType(EfFadeCircle.Type.IN))
						efFadeCircle_ef.end();

					efFadeCircle_wait = false;
					returnScript();
				}

			if (efFade_wait)
				if (efFade_ef.isEnd())
				{
					if (efFade_ef.isType(EfFade.Type.IN))
						efFade_ef.end();

					efFade_wait = false;
					returnScript();
				}

			if (efParticleWait_wait)
				if (efParticleWait_ob == null)
				{
					efParticleWait_wait = false;
					returnScript();
				}

			if (select_on)
			{
				// A negative ID keeps waiting. ID 0 continues on the next line; ID n above 0 jumps
				// past the marker "select" followed by n+1, so ID 1 lands after select2.
				int now = scriptCtrData.selectSet.getTapButtonID();
				if (now >= 0)
				{
					scriptCtrData.selectSet.off();

					if (now > 0)
						skip("select" + (now + 1));

					returnScript();
					select_on = false;
				}
			}

			if (shop_on)
			{
				// Unity's null check is true once the shop object has been destroyed.
				if (shop_shop == null)
				{
					shop_on = false;
					returnScript();
				}
			}
		}
	}
}
