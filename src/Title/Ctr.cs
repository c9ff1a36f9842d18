/*
 * Runs the title screen as a small state machine driven from Update. Button handlers and loop
 * methods request a state through changeScene, which only records nextScene. initScene, called
 * each Update after loopScene, notices the change, stores it in scene and runs that state's init
 * once. Starting a new game replaces the save data and loads the Game level. The load button opens
 * a save menu prefab and returns to the menu state once that object is destroyed, and the
 * collection button loads its own level. A seconds-based wait timer ticks every frame after the
 * scene steps.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSystem;
using Game;
using Menu;

namespace Title
{
	public class Ctr : MonoBehaviour
	{
		private GameData gd;
		private MyWork w;
		/// <summary>
		/// Starts at NONE while Start sets nextScene to MENU, so the first Update runs menuInit.
		/// </summary>
		Scene scene = Scene.NONE;
		Scene nextScene = Scene.NONE;
		public Canvas canvas;

		GameObject ob_saveMenu;

		float wait_time;
		float wait_c;
		bool wait_on;

		// Use this for initialization
		void Start ()
		{
			// Expects a scene object named GameData carrying a GameData component; gd supplies the
			// save data and sound calls used here.
			gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			w = new MyWork ();

			gd.s.bgm ("sound/bgm/Title/title");

			changeScene (Scene.MENU);
		}
	
		// Update is called once per frame
		void Update ()
		{
			//画面遷移の指示を参照し、
			//各scene内で次のシーンを決定
			loopScene ();

			// Runs after loopScene, so a state requested this frame is initialized now and its
			// loop first runs on the next frame.
			initScene ();

			waitLoop ();
		}

		void changeScene (Scene scene)
		{
			nextScene = scene;
		}

		//秒指定
		void setWait (float time)
		{			
			wait_time = time;
			wait_c = 0;
			wait_on = true;
		}

		bool isWaitEnd ()
		{
			return !wait_on;
		}

		void waitLoop ()
		{
			if (!wait_on) {
				return;	//falseなら即座に終了
			}
			wait_c += Time.deltaTime;
			// Example: setWait(0.5) at 60 fps clears wait_on after about 30 frames.
			if (wait_c >= wait_time) {
				wait_on = false;
			}
		}

		void initScene ()
		{
			// Does nothing unless a different state was requested, so each init runs once per
			// transition.
			if (scene == nextScene) {
				return;
			}
			scene = nextScene;

			//init
			switch (scene) {
			case Scene.MENU:
				menuInit ();
				break;
			case Scene.NEW:
				newInit ();
				break;
			case Scene.LOAD:
				loadInit ();
				break;
			case Scene.COLLECTION:
				collectionInit ();
				break;

			}			
		}

		void loopScene ()
		{
			switch (scene) {
			case Scene.MENU:
				menuLoop ();
				break;
			case Scene.NEW:
				newLoop ();
				break;
			case Scene.LOAD:
				loadLoop ();
				break;
			case Scene.COLLECTION:
				collectionLoop ();
				break;

			}
		}


		void menuInit ()
		{

		}
		void menuLoop ()
		{

		}
		public void button_new ()
		{
			// Presses outside the menu state are ignored, so clicks while the load menu is open or
			// a new game is starting do nothing.
			if (scene != Scene.MENU) {
				return;
			}
			//初期化処理はnewInitで行う
			gd.seOK ();
			changeScene (Scene.NEW);
		}
		public void button_load ()
		{
			if (scene != Scene.MENU) {
				return;
			}
			gd.seOK ();
			// The menu is parented under canvas; loadLoop watches this reference to detect when
			// the menu object has been destroyed.
			ob_saveMenu = w.loadInstantiateRect ("Prefabs/Menu/SaveAndLoad", canvas.transform, Vector3.zero);
			SaveMenu smenu = ob_saveMenu.GetComponent<SaveMenu> ();
			smenu.init (SaveMenu.Mode.LOAD);
			changeScene (Scene.LOAD);
		}
		public void button_collection ()
		{
			if (scene != Scene.MENU) {
				return;
			}
			gd.seOK ();
			gd.s.bgmStop ();

			Application.LoadLevel ("Collection");
		}

		void newInit ()
		{
			//初期化生成しなおし
			gd.sd = new SaveData ();
			// Initializes the newly created save's player data against gd before switching to the
			// Game level.
			gd.sd.playerData.init (gd);
			//次のシーン
			Application.LoadLevel ("Game");
		}
		void newLoop ()
		{

		}

		void loadInit ()
		{

		}
		void loadLoop ()
		{
			//セーブメニューが閉じられた
			if (ob_saveMenu == null) {				
				// Unity's overloaded == treats a destroyed object as null, which is what lets this
				// check fire once the save menu is gone.
				changeScene (Scene.MENU);
			}
		}

		void collectionInit ()
		{

		}
		void collectionLoop ()
		{
		}

		//画面状態列挙
		enum Scene
		{
			NONE,
			MENU,
			NEW,
			LOAD,
			COLLECTION,
		}
	}


}
