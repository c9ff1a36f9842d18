/*
 * Places map events from a per-map text file and brings them to life at given cells. load parses
 * each line into an EventPlacementData. appear builds an inactive EventSys.Object from the entry
 * at a cell. enemyAppearTimeLoop, which the owner must call every frame, activates that object
 * half a second later and at once starts its script if it is an AUTO event. The Object component
 * stores the entry's script and item ids, and for a HIT event it starts the script when the player
 * walks into it. Other helpers search the live objects for one near the player.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EventSys{
	//説明：ファイルを読み込んで初期イベント配置を行う
	public class EventPlacement {

		MyWork w;
		GameData gd;
		List<EventPlacementData> list	= new List<EventPlacementData>();//データ
		public List<EventSys.Object> list_eo	= new List<EventSys.Object>();//実体


		GameObject ob_parent_event;	//全てのイベントbaseオブジェクトを格納する親
		int mapID;					//このクラスは「どのマップで使われている」か
		/// <summary>
		/// A fixed pool of pending activations, in which free slots are null.
		/// </summary>
		AppearTime[] enemyAppearTimeList = new AppearTime[100];

		//イベント配置を使うマップの配置オブジェクトをセットしてもらう
		public EventPlacement(GameObject parentEvent, GameData gd, int mapID){
			w = new MyWork ();
			this.ob_parent_event = parentEvent;
			this.gd = gd;
			this.mapID = mapID;
		}
		//fileNameでmapIDを指定し、データと実態を生成する
		public void load(string fileName){
			// Both the data list and the live-object list are emptied first, and lines that are
			// empty after trimming are skipped.
			string[] text = w.loadRText ("Data/Map/" + fileName + "_event").Split ('\n');
			list.Clear ();
			list_eo.Clear ();
			if (text == null) {
				return;
			}
			for (int i = 0; i < text.Length; i++) {
				if (text [i].Trim ().Length < 1) {
					continue;
				}
				EventPlacementData data = new EventPlacementData (text [i]);
				list.Add (data);
			}
		}

		//その場所にある配置オブジェクトの実態を出現させる
		public void appear(int x, int y){
			// Only the first entry at the cell is used. Nothing is made if the save data marks the
			// event dead for this map or if a live object already stands on the cell, so repeated
			// calls do not duplicate it.
			EventPlacementData e = checkPoint (x, y);
			if (e == null) {
				return;
			}
			if (gd.sd.mapData [mapID].isEventDead (e.eventID)) {
				return;
			}
			if (isEventActive (x, y)) {
				return;
			}
			addAppearTime (make (e));
		}

		//実体があるかどうか
		bool isEventActive(int x, int y){
			foreach(EventSys.Object eo in list_eo){
				// Unity's null check also skips destroyed objects.
				if(eo == null){
					continue;
				}
				MapChara mc = eo.gameObject.GetComponent<MapChara> ();
				if (mc != null) {
					if (mc.isBaseMapPos (x, y) == true) {
						return true;
					}
				}

			}
			return false;
		}


		EventPlacementData checkPoint(int x, int y){
			foreach (EventPlacementData e in list) {
				if (e.x == x && e.y == y) {
					return e;
				}
			}
			return null;
		}

		//データから実体を作る　アペンドして返す情報でオブジェクトをいじるのは早い
		GameObject make(EventPlacementData e){
			// The name is qualified because, inside this namespace, Object refers to
			// EventSys.Object.
			GameObject ob_base = (GameObject)UnityEngine.Object.Instantiate (w.loadR ("Prefabs/Map/Charas/EventChara"));
			ob_base.transform.SetParent (ob_parent_event.transform);
			ob_base.transform.localScale = Vector3.one;
			// Map x becomes world -z and map y becomes world x, so cell (3, 5) goes to (5, 0.5,
			// -3).
			ob_base.transform.position = new Vector3 (e.y, 0.5f, -e.x);
			MapChara mc = ob_base.GetComponent<MapChara>();
			mc.init (e.imgID, MapChara.Type.NPC, null);

			mc.setBaseMapPos (e.x, e.y);
			EventSys.Object eo = ob_base.GetComponent<EventSys.Object> ();
			eo.init (e);
			list_eo.Add (eo);
			eventListClean ();
			// The object stays hidden until the countdown in enemyAppearTimeLoop switches it on.
			ob_base.SetActive (false);//0.5秒後に有効になる
			if (mapID == 40 && e.eventID == 2) {
				mc.changeShow (false);
			}
			return ob_base;
		}

		//出現時間管理
		class AppearTime{
			public GameObject enemy;
			public float	time;
			public AppearTime(GameObject enemy, float time){
				this.enemy = enemy;
				this.time = time;
			}
		}

		public void enemyAppearTimeLoop(){
			for(int i = 0; i < enemyAppearTimeList.Length; i++){
				// Each countdown starts at 0.5 s. When it reaches zero the object is shown, its
				// slot is freed, and an AUTO event starts its script.
				AppearTime a = enemyAppearTimeList [i];
				if (a != null) {
					a.time -= Time.deltaTime;
					if (a.time <= 0) {
						a.enemy.SetActive (true);
						enemyAppearTimeList [i] = null;
						autoEvent (a.enemy.GetComponent <Object>());
					}
				}
			}
		}
		//敵が出現したときにautoイベントを起動させるか
		void autoEvent(Object o){
			if (o.startType != Object.StartType.AUTO) {
				return;
			}
			ScriptCtr.startScript (o.scriptFileID, o);
		}

		void addAppearTime(GameObject enemy){
			// The first empty slot is taken; if all 100 are full, the object is not scheduled and
			// stays inactive.
			for (int i = 0; i < enemyAppearTimeList.Length; i++) {
				AppearTime a = enemyAppearTimeList [i];
				if (a == null) {
					a = new AppearTime (enemy, 0.5f);
					a.enemy.SetActive (false);
					enemyAppearTimeList [i] = a;
					break;
				}
			}
		}

		//リスト内のnull要素を削除
		void eventListClean(){
			for(int i = 0; i < list_eo.Count; i++){
				// After a removal the index steps back, so the element shifted into this position
				// is checked too.
				if (list_eo [i] == null) {
					list_eo.RemoveAt (i);
					i--;
				}
			}
		}

		//アイテムのスクリプトで使われるスクリプトを保持しているオブジェクトを返す
		public EventSys.Object getEventOfItem(Vector3 playerPos, float range, int itemID){
			// Returns the first live object within range that has an item script (id 1 or more)
			// and a matching itemID, or null if there is none.
			foreach(EventSys.Object e in list_eo){
				if (e == null) {
					continue;
				}
				if (e.scriptFileIDofItem < 1) {
					continue;
				}
				if (e.itemID != itemID) {
					continue;
				}
				if (Vector3.Distance (playerPos, e.gameObject.transform.position) > range) {
					continue;
				}
				return e;
			}
			return null;
		}

		/// <summary>
		/// True when any live event object is within range of the player.
		/// </summary>
		public bool isEventAriInRange(Vector3 playerPos, float range){
			foreach (EventSys.Object e in list_eo) {
				if (e == null) {
					continue;
				}
				if (Vector3.Distance (playerPos, e.gameObject.transform.position) > range) {
					continue;
				}
				return true;
			}
			return false;
		}
	}

	public class EventPlacementData{
		public int x;
		public int y;
		public int imgID;
		public int scriptFileID;
		public Object.StartType startType;
		public int eventID;
		public int scriptFileIDofItem;
		public int itemID;
		public EventPlacementData(string line){
			// Empty fields are dropped and the rest are parsed as integers in order. At least six
			// are needed: x, y, imgID, scriptFileID, startType and eventID. For example, 3 5 12 40
			// 2 7 is a HIT event at cell (3, 5). The item script id and item id are read together
			// when more fields follow; otherwise both stay 0.
			string[] word = line.Split ('\t');
			List<int> a = new List<int> ();
			for (int i = 0; i < word.Length; i++) {
				if (word [i].Trim ().Length < 1) {
					continue;
				}
				a.Add (int.Parse(word [i].Trim ()));
			}
			int[] b = a.ToArray ();
			x = b [0];
			y = b [1];
			imgID = b [2];
			scriptFileID = b [3];
			startType = (Object.StartType)b [4];
			eventID = b [5];
			if (b.Length > 6) {
				scriptFileIDofItem = b [6];
				itemID = b [7];
			}
		}
	}

	public class Object : MonoBehaviour {
		[Tooltip("イベント管理ID")]
		public int eventID;
		public int scriptFileID;
		public int scriptFileIDofItem;
		public int itemID;

		//スタート出来るかどうかのタイプ
		public enum StartType{
			NONE,
			SELECT,	//決定キー
			HIT,	//触れる
			AUTO,	//自動
		}
		/// <summary>
		/// This default applies only until init copies the placement data.
		/// </summary>
		public StartType startType = StartType.SELECT;

		void Start () {

		}
		
		void Update () {
		
		}

		//データからスタートまで初期化
		public void init(EventPlacementData d){
			eventID = d.eventID;
			scriptFileID = d.scriptFileID;
			startType = d.startType;
			scriptFileIDofItem = d.scriptFileIDofItem;
			itemID = d.itemID;
			// A trigger collider makes OnTriggerEnter fire on contact, while NONE turns the
			// collider off so the object takes no part in events.
			if (startType == StartType.HIT) {
				BoxCollider bc = base.gameObject.GetComponent<BoxCollider> ();
				bc.isTrigger = true;
			}
			if (startType == StartType.NONE) {
				//この場合はイベントでは使わないものとして扱う
				BoxCollider bc = base.gameObject.GetComponent<BoxCollider> ();
				bc.enabled = false;
			}
		}

		public bool isStartType(StartType type){
			if (type == startType) {
				return true;
			} else {
				return false;
			}
		}

		public int getScriptFileID(){
			return scriptFileID;
		}

		public int getItemID(){
			return itemID;
		}

		public int getScriptFileIDofItem(){
			return scriptFileIDofItem;
		}

		//イベントが接触した場合（StartTypeがHIT限定）
		void OnTriggerEnter (Collider col){
			// The script starts only for HIT events touched by the player character, and the
			// player's movement is halted at the same time.
			if (!isStartType (StartType.HIT)) {
				return;
			}
			MapChara mc = col.gameObject.GetComponent<MapChara> ();
			if(mc == null){
				return;
			}
			if (mc.type != MapChara.Type.PLAYER) {
				return;
			}
			ScriptCtr.startScript (scriptFileID, this);
			MoveByPlayer mp = col.gameObject.GetComponent<MoveByPlayer> ();
			mp.moveStop ();
		}



	}

}
