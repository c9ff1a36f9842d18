/*
 * Holds game-wide state on one persistent object: the current slot's save data, the shared
 * cross-slot data, enemy defeat records, combo and gold counters, and balance formulas for stats,
 * experience and gold. Awake destroys any duplicate and builds the data libraries. Start keeps the
 * object across scene loads, creates the work and sound helpers, and only then loads the system
 * save, because loadSys goes through w. A slot save serializes sd with LitJson, encrypts it
 * through MyWork, writes it to a platform-specific store, refreshes that slot's summary and
 * rewrites the system save.
 */
using UnityEngine;
using System.Collections.Generic;
using Map;
using LitJson;

public class GameData : MonoBehaviour {
	
	/// <summary>
	/// When true, save, load and saveSys return at once without touching storage. loadSys still
	/// runs.
	/// </summary>
	public static bool DEBUG = false;								//デバッグモード
	public bool autoRun = false;
	public static bool NETOFF = false;
	public static bool LOAD_USERSAVE = false;

	/// <summary>
	/// Every serialization and parsing path below runs only when this is true.
	/// </summary>
	public static bool LitJsonUse = true;
		
	public static string APPVERSION = "1.3.2";//セーブファイルチェックコードに利用
		
	public static int INT_MAX = 99999999; //どんなにデカくても、超えたらややこしくなるので
	
	public string passCode = string.Empty;

	[HideInInspector]
	public MyTouch t;//タッチの処理
	[HideInInspector]
	public MySound s;//サウンド
	public MyWork w;//作業用
	public EnemyDataLib lib_e;//エネミーデータ
	public ItemDataLib lib_i;//アイテムデータ
	public MapNameDataLib lib_mapn;//マップ名データ
	public MagicDataLib lib_m;

	/// <summary>
	/// Set only around each write. Update skips the Android Escape quit while it is true.
	/// </summary>
	public static bool saveNow = false;//セーブ中ならTRUE　切断判除けを使う
	
	public CommonSaveData csd = new CommonSaveData();//すべてのセーブで共通の値を保存する
	public SaveData sd = new SaveData();
	
	/// <summary>
	/// Preference key read by getSaveDataStr. None of the file-based saves below use it.
	/// </summary>
	public string savePath = "hakusaiandnegi";
	/// <summary>
	/// Slot files append the slot number, so slot 2 is Save/save2.
	/// </summary>
	private string savePathLocal = "Save/save";
	private string saveSysPath = "Save/system";

	/// <summary>
	/// Defeats of ordinary enemies are held only in memory and cleared by zakoListClear. Boss
	/// defeats are kept in sd.bossAF instead.
	/// </summary>
	private List<Battle.Battle.EnemyAliveFlag> list_zako = new List<Battle.Battle.EnemyAliveFlag>();
	
	/// <summary>
	/// Level span of one area. getAreaDefaultLv and getNextExp divide levels into blocks of this
	/// size.
	/// </summary>
	private static int areaSaLv = 5; //エリアの切り替え時のレベルの差 敵のレベルの割り出し方参照
	
	void Awake(){
		
		GameObject dd = GameObject.Find ("GameData");	//データの置き場所
		
		// Find may return this same object, so only a different GameData object triggers
		// self-destruction, which leaves a single instance.
		if (dd != null && dd != this.gameObject)
		{
			Destroy(this.gameObject);
			return;
		}
	
		
		//リストの作成
		lib_e = new EnemyDataLib();
		lib_i = new ItemDataLib();
		lib_mapn = new MapNameDataLib();
		lib_m = new MagicDataLib();
				
	}
	
	void Start () {
		
		DontDestroyOnLoad(this.gameObject);
			
		//コンポーネントの取得
		w = this.gameObject.AddComponent<MyWork>();	//作業

		// Set before loadSys runs further down.
		w.setAngo32 ("ANGO_KEY_PLACEHOLDER_0123456789A","ANGO_IV_PLACEHOLDER_0123456789AB");//angoキー設定

		SaveData.english = !w.japanese();

		t = new MyTouch ();	//タッチ処理	
		s = this.gameObject.AddComponent<MySound>();	//サウンド
		s.init ();
		
		// Android gets 60 and every other platform passes -1. liteMode can later lower this to 30.
		int framerate = -1;

		if (Application.platform == RuntimePlatform.Android){
			framerate = 60;
		}
		w.changeFramerate (framerate);
		
		// The order lines up with seOK, seSelect and seCancel, which pass indices 0, 1 and 2.
		string[] se_names = { "ok", "select", "cancel" };
		s.seLoad2 (se_names);
		
		initValue();//初期化
		initShow();
		
		// Replaces csd from disk, or writes a fresh system save when none exists. The volumes and
		// liteMode below come from sd, which is still its initial object because no slot has been
		// loaded yet.
		loadSys ();
		
		s.setVolumeBgm (sd.volumeBgm);
		s.setVolumeSe (sd.volumeSe);
		
		//リスモードを反映
		if (sd.liteMode){
			w.changeFramerate (30);
		}
		
		//セーブデータに参照を渡しておく
		sd.playerData.init (this);
	}
	
	void initValue(){

	}
	
	void initShow(){
				
	}
	
	void Update () {
		
		if(!saveNow){
			if(Application.platform == RuntimePlatform.Android){
				if(Input.GetKey(KeyCode.Escape)){
					Application.Quit();
				}
			}
		}

		// Play time grows on every frame this component updates, whatever the current scene.
		upPlayTime ();
		
	}
	
	public void se( int idd ) { s.se2( idd ); } //SE再生
	public void se(string path) { s.se( "sound/se/"+path ); }
	public void seOK() { se(0); }
	public void seSelect() { se(1); }
	public void seCancel() { se(2); }
		
	
	/// <summary>
	/// Adds a signed amount and clamps the result to 0..INT_MAX. For example, 99999990 plus 20
	/// becomes 99999999, and 5 minus 10 becomes 0.
	/// </summary>
	public void addGold(int x) {
		sd.gold += x;
		
		if (sd.gold > INT_MAX){ //ここから出ていくのが通常
			sd.gold = INT_MAX; 
		}
		else if (sd.gold < 0){
			sd.gold = 0;
		}
	}
	public int getGold() {
		return sd.gold;
	}
	public bool isHaveGold(int x){
		
		return (sd.gold >= x);
	}
	
	void upPlayTime(){
		sd.playTime += Time.deltaTime;
	}
	
	public string getPlayTimeStr(){
		return getPlayTimeStr (sd.playTime);
	}
	/// <summary>
	/// Splits seconds into hours capped at 99 and minutes kept in 0..59, each passed to w.zero with
	/// width 2. For example, 3725 seconds gives hours 1 and minutes 2.
	/// </summary>
	public string getPlayTimeStr(float playTime){
		
		int playTimeH = (int)(playTime / 60 / 60); //hour
		if (playTimeH > 99){
			playTimeH = 99;
		}
		
		int playTimeM = (int)(playTime / 60 - playTimeH * 60);//min
		if (playTimeM < 1){
			playTimeM = 0;
		}
		if (playTimeM > 59){
			playTimeM = 59;
		}
		
		return string.Empty + w.zero (playTimeH,2) + ":" + w.zero(playTimeM,2); 		
	}
	
	
	public void save(){
			
	}
	public void load(){
			
	}
	//本格的なセーブ
	public void save(int id){//id=0～　ファイル名 save0　save1　とか
		
		if(DEBUG){return; }
		
		string saveFilePath = savePathLocal + id;
			
		saveNow = true;//プログレスバー　切断してはいけないゾーン
		
			sd.whenSave();//マップIDとかセーブする時のデータを作っておく
		
			string data_str = string.Empty;
		
			if(LitJsonUse){
		
				//JSONデータの作成
				data_str = (JsonMapper.ToJson(sd));
			
				//datの暗号化
				data_str = w.ango(data_str,w.getSetAngoKey (),w.getSetAngoIV ());
				
				//メモリへの保存
				if(Application.platform == RuntimePlatform.Android){ w.saveDmobile (saveFilePath, data_str); }
				else { w.saveD (saveFilePath, data_str ); }
			
			}
		
		saveNow = false;
		
			//ここで「簡易セーブデータのリスト(CommonSaveData.sdShort[])」に現在のデータを書き込んでおく
			makeSaveDataShort(id, sd);
			
			saveSys ();//システム系セーブデータも上書き

	}
	
	//簡易セーブデータを作成する
	private void makeSaveDataShort(int id,SaveData sd){
	
		SaveDataShort sds = new SaveDataShort ();
					
		// The map ID comes from the static Map.Map.mapID, not from sd.
		sds.mapID = Map.Map.mapID;
		sds.playTime = sd.playTime;
	
		Chara player = sd.playerData.playerCharaData;//プレイヤー
		MapChara p = player.getTransform ().gameObject.GetComponent<MapChara> ();
		
		sds.lv = player.getP (Chara.Para.LV);
		sds.hp = player.getHp ();
		sds.hpMax = player.getHpMax (p.type);
		sds.mp = player.getMp ();
		sds.mpMax = player.getMpMax (p.type);
		
		csd.sdShort [id] = sds;
	
	}
	
	/// <summary>
	/// Reads, decrypts, trims and parses slot id, replaces sd wholesale and calls whenLoad. If the
	/// slot file is missing, sd is left as it was. The two platform branches differ only in which
	/// MyWork storage calls they use.
	/// </summary>
	public void load(int id){
		
		if(DEBUG){return; }
		
		string saveFilePath = savePathLocal + id;
		
		if (Application.platform == RuntimePlatform.Android) {
			//DATアリ
			if( w.isDFileMobile (saveFilePath)){
				
				SaveData sdt = null;
				
				if(LitJsonUse){
					sdt = (JsonMapper.ToObject<SaveData>(w.trimSuper(w.hukugo ( w.loadDmobile (saveFilePath),w.getSetAngoKey (),w.getSetAngoIV ()))));
				}
				
				sd = sdt;
				
				//ロード後のお約束
				sd.whenLoad(this);
				
			}
		}
		else {
			
			//DATアリ
			if( w.isDFile (saveFilePath)){
				
				SaveData sdt = null;
				
				if(LitJsonUse){
					sdt =  (JsonMapper.ToObject<SaveData>(w.trimSuper(w.hukugo ( w.loadD (saveFilePath),w.getSetAngoKey (),w.getSetAngoIV ()))));
				}
				
				
				sd = sdt;
				
				//ロード後のお約束
				sd.whenLoad(this);
				
				
			}
		}
		

	
	}

	public void saveSys(){
		
		if(DEBUG){return; }
		
		saveNow = true;
		
			string data_str = string.Empty;
		
			if(LitJsonUse){
		
				//JSONデータの作成
				data_str = (JsonMapper.ToJson(csd));
			
				//datの暗号化
				data_str = w.ango(data_str,w.getSetAngoKey (),w.getSetAngoIV ());
					
				//メモリへの保存	
				if(Application.platform == RuntimePlatform.Android){ w.saveDmobile (saveSysPath, data_str); }
				else { w.saveD (saveSysPath, data_str ); }
			
			}
		
		saveNow = false;
	}
	
	/// <summary>
	/// Unlike save and load, this does not check DEBUG. When the file is missing, it calls saveSys
	/// to create one, and in DEBUG mode that call returns without writing.
	/// </summary>
	public void loadSys()
	{
	
		if(Application.platform == RuntimePlatform.Android){ 

			//DATアリ
			if( w.isDFileMobile (saveSysPath)){
				
					CommonSaveData csdt = null;
				
					if(LitJsonUse){
						csdt = (JsonMapper.ToObject<CommonSaveData>(w.trimSuper(w.hukugo ( w.loadDmobile (saveSysPath),w.getSetAngoKey (), w.getSetAngoIV ()))));	
					}
				
					csd = csdt;
				
			}
			else{
				//新フォルダ作成
				saveSys();
				
				
			}
		
		}
		else { 
			
		
			//DATアリ
			if( w.isDFile (saveSysPath)){
				
					CommonSaveData csdt = null;
				
					if(LitJsonUse){
						csdt = (JsonMapper.ToObject<CommonSaveData>(w.trimSuper(w.hukugo ( w.loadD (saveSysPath),w.getSetAngoKey (), w.getSetAngoIV ()))));	
					}
				
					csd = csdt;		
			}
			else{
				//新フォルダ作成
				saveSys();
				
			}
			
			
		}
		
	}
	
	//データを取得したい場合はuseで
	public string getSaveDataStr() {
		
		return w.loadPrefAngo (savePath);
		
	}
	
	public void passwordShop(int itemID){
		switch(itemID)//アイテムIDの値でパスワードに基づいた動作を行う
		{
		case 1000:
			break;
		case 1001:
			
			break;
		case 1002:
			
			break;
		}
		
		save ();
		
	}
	
	/// <summary>
	/// Spawns the Home prefab, then destroys go, the object passed in.
	/// </summary>
	public void passwordShopEnd(GameObject go){

		Instantiate(w.loadR("Prefabs/Home/Home"));
		Destroy(go);
		
		
	}
	
		
	//「ダイアログ」ＯＫだけ
	public void makeWindowOK(string coment,string comentEn){
	
		makeWindowOK (string.Empty,coment,string.Empty,comentEn,null); 
	
	}
	public void makeWindowOK(string coment,string comentEn, MyWork.ClickMethod method){
		
		makeWindowOK (string.Empty,coment,string.Empty,comentEn,method); 
		
	}
	/// <summary>
	/// Shows a MyWindow prefab under BannerCanvas. UICanvasSetCamera.only is applied to that canvas
	/// first. The callback handed to init calls onlyOff, plays se(1) and then runs method when one
	/// is given. The shorter overloads pass empty titles.
	/// </summary>
	public void makeWindowOK(string title,string coment,string titleEn,string comentEn, MyWork.ClickMethod method){
		
		GameObject g = (GameObject)Instantiate (w.loadR ("Prefabs/My/MyWindow"));
		
		GameObject canvas = GameObject.Find ("BannerCanvas");
		UICanvasSetCamera.only (canvas.GetComponent<Canvas> ());
		
		// Assigning parent keeps the world transform, so local position and scale are reset
		// afterwards to place the window at the canvas centre at unit size.
		g.transform.parent = canvas.transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.localScale = Vector3.one;
		
		MyWindowCtr mywindow = g.GetComponent<MyWindowCtr> ();
		
		if (method == null) {
			
			mywindow.init (title, coment, titleEn, comentEn, SaveData.english, () => {
				UICanvasSetCamera.onlyOff();	
				se (1); });
			
		}
		else{
			
			mywindow.init (title, coment, titleEn, comentEn,SaveData.english, () => {
				UICanvasSetCamera.onlyOff();
				se (1);
				method();
			});
			
			
		}
	}

	/// <summary>
	/// Each combo raises the attack multiplier by 0.5. Two calls from reset give 2.0 with a count
	/// of 2, and one useCombo then gives 1.5 and 1. useCombo never goes below 1 or a count of 0.
	/// </summary>
	public void addCombo() {
		
		sd.attack_up_per += 0.5f;
		sd.combo_num ++;
	}
	/*
	 * 次の攻撃に影響を及ぼすコンボ表から、コンボを一つ使用）
	 * */
	public void useCombo() {
		sd.attack_up_per -= 0.5f;
		sd.combo_num --;
		if (sd.attack_up_per < 1f) {
			sd.attack_up_per = 1f;
		}
		if (sd.combo_num < 0) {
			sd.combo_num = 0;
		}
	}
	/*
	 * コンボが途切れたとき。回復したとか、戦闘が終わった時
	 * */
	public void resetCombo() {
		sd.attack_up_per = 1f;
		sd.combo_num = 0;
	}
	
	public float getAttackUpPer() {
		return sd.attack_up_per;
	}

	public int getComboNum() {
		return sd.combo_num;
	}
		
	//　↓ここから死亡判定
	public bool isBossDead(int mapID,int x, int y){
		return isEnemyDead (sd.bossAF, mapID, x, y);
	}
	public void setBossDead(int mapID,int x, int y){
		setEnemyDead (sd.bossAF, mapID, x, y);
	}
	public bool isZakoDead(int mapID,int x, int y){
		
		return isEnemyDead (list_zako, mapID, x, y);	
	}
	public void setZakoDead(int mapID,int x, int y){
		setEnemyDead (list_zako, mapID, x, y);	
	}
	public void zakoListClear(){
		list_zako.Clear ();
	}
	
	//従来タイプで倒す
	public bool isEnemyDead(List<Battle.Battle.EnemyAliveFlag> list,int mapID,int x,int y){
	
		foreach (Battle.Battle.EnemyAliveFlag af in list){
			if(af.mapID == mapID && af.x == x && af.y == y){
				return true;
			}
		}
	
		return false;
	
	}
	/// <summary>
	/// Appends without looking for an existing entry, so repeated calls add duplicates. Lookups
	/// return true either way.
	/// </summary>
	public void setEnemyDead(List<Battle.Battle.EnemyAliveFlag> list,int mapID,int x,int y){
		
		Battle.Battle.EnemyAliveFlag af = new Battle.Battle.EnemyAliveFlag();
		af.setKey (mapID, x, y);

		list.Add (af);
		
	}
	//	↑ここまで死亡判定
	//敵なしのデフォルトレーティング
	public int getBasePara(Chara.Para p,int lv){
		
		int return_int = 0;
		
		switch (p){
		case Chara.Para.HP:
			return_int = 7 * lv;
			break;
		case Chara.Para.MP:
			return_int = 2 * lv;
			break;
		case Chara.Para.POWER:
			return_int = 5 * lv;
			break;
		case Chara.Para.GUARD:
			return_int = 5 * lv;
			break;
		default:
			
			break;
		}
		
		return return_int;
		
	}
	//浮動小数点型レーティング
	public float getBasePara(Chara.ParaF p,int lv){
		
		float return_float = 0f;
		
		switch (p){
		// Higher levels get a lower value: below 30 gives 0.8, 30 to 59 gives 0.7, 60 to 89 gives
		// 0.6, 90 to 98 gives 0.5, and 99 or above gives 0.4. Other ParaF values give 0.
		case Chara.ParaF.AVOID:
				
				//##ここから製品板
				if(lv < 30){
					return_float = 0.8f;
				}
				else if(lv < 60){
					return_float = 0.7f;
				}
				else if(lv < 90){
					return_float = 0.6f;
				}
				else if(lv < 99){
					return_float = 0.5f;
				}
				else {
					return_float = 0.4f;
				}
				//##ここまで
				
				break;
		}
		
		return return_float;
		
	}
	
	
	//装備レーティング(補正レベル+5)
	public int getEquipBasePara(Chara.Para p,int area){
		
		int return_int = 0;
		
		int lv = getAreaDefaultLv (area);
		
		switch (p){
		case Chara.Para.HP:
			return_int = getBasePara (Chara.Para.HP,lv + 5);
			break;
		case Chara.Para.MP:
			return_int = getBasePara (Chara.Para.MP,lv + 5);
			break;
		case Chara.Para.POWER:
			return_int = getBasePara (Chara.Para.POWER,lv + 5);
			break;
		case Chara.Para.GUARD:
			return_int = getBasePara (Chara.Para.GUARD,lv + 5);
			break;
		default:
			
			break;
		}
		
		return return_int;
		
	}
	
	//秘伝の書だけ特別な感じ
	public int getSecretEquipBasePara(Chara.Para p,int area,int secretLv){
		
		int return_int = 0;
		
		int lv = getAreaDefaultLv (area);
		
		switch (p){
		case Chara.Para.HP:
			return_int = getBasePara (Chara.Para.HP,lv + secretLv * 10);
			break;
		case Chara.Para.MP:
			return_int = getBasePara (Chara.Para.MP,lv + secretLv * 10);
			break;
		case Chara.Para.POWER:
			return_int = getBasePara (Chara.Para.POWER,lv + secretLv * 10);
			break;
		case Chara.Para.GUARD:
			return_int = getBasePara (Chara.Para.GUARD,lv + secretLv * 10);
			break;
		default:
			
			break;
		}
		
		return return_int;
		
	}
	
	//エリアのデフォルトLvを計算
	public int getAreaDefaultLv(int area){
		
		if (area == 1) {
			return ((area - 1) * areaSaLv + 1); //初期レベル
		}
		return ((area - 1) * areaSaLv); //初期レベル
	
	}
	
	//敵の平均経験値　入力変数は敵ID
	public int getEnemyExp(int enemyID){
		
		int enemyStrong = lib_e.get (enemyID, EnemyDataLib.Para.STRONG);//弱い順に0～５
		int enemyArea = lib_e.get (enemyID, EnemyDataLib.Para.AREA);//マップ
		// The level is taken relative to the area's start, counting from 1. An area 3 enemy at
		// level 12 gets 12-10+1 = 3.
		int enemyLv = lib_e.get (enemyID, EnemyDataLib.Para.LV) - getAreaDefaultLv (enemyArea) + 1;//補正レベル
		
		return getEnemyExp (enemyStrong, enemyArea, enemyLv);
	}
	//敵の平均経験値　入力変数はドロップテーブルを作るときに使うため　上の関数と同じ計算を行う
	public static int getEnemyExp(int strong,int area,int areaLv){
		
		float[] strongHosei = { 0.3f,1f,2f,5f,20f,10f};//弱い順に
		
		int basic_exp = 10;
		if (area >= 2){
			basic_exp = (int)(10f * (Mathf.Pow(2f,area)));//だんだん上がる
		}
		
		return (int)(strongHosei[strong] * basic_exp * areaLv);
		
	}
	//敵の平均ゴールド　入力変数は敵ID
	public int getEnemyGold(int enemyID){
		int enemyStrong = lib_e.get (enemyID, EnemyDataLib.Para.STRONG);//弱い順に0～５
		int enemyArea = lib_e.get (enemyID, EnemyDataLib.Para.AREA);//マップ
		int enemyLv = lib_e.get (enemyID, EnemyDataLib.Para.LV) - getAreaDefaultLv (enemyArea) + 1;//補正レベル
		
		return getEnemyGold (enemyStrong, enemyArea, enemyLv);
	}
	//敵の平均ゴールド　入力変数はドロップテーブルを作るときに使うため　↑の関数と同じ計算を行う
	public static int getEnemyGold(int strong,int area,int areaLv){
		
		return getEnemyExp (strong, area, areaLv) / 3;
		
	}
	
	//次のレベルまでの経験値必要量
	public static int getNextExp(int lv){
		int zako_num = (lv % areaSaLv + 1) * 4; //ここ8よりでかくしてはだめ　エリアのILVSAをかえる
		int field = (lv / areaSaLv) + 1;
		if(lv%areaSaLv == 0){
			field = lv / areaSaLv;
		}
		int areaLv = (lv % areaSaLv) + 1;
		
		return getEnemyExp (1, field, areaLv) * zako_num;//1はSTRONGで
		
	}
	
	//アイテム（ゴールド）のドロップ量
	//入力はエリア番号
	
	public static int getItemGold(int area,int encountNum){
		
		int rate = getEnemyGold (1, area, 2);//エリア内では大体の値が同じ
		
		int getGold = rate * encountNum / 2;//平均して2体倒したときにこの値を取得できるように
		
		if(getGold < 1 ){
			getGold = 1;
		}
		
		return getGold;
		
	}
	
	//shopはセーブデータ
	public EventSys.Shop.SellItemData getShopSellItemData(int shopID){
		
		//セーブデータ上には存在しないのでその場で作る
		if(sd.shopSellItemData[shopID] == null){
			sd.shopSellItemData[shopID] = new EventSys.Shop.SellItemData();
		}
		
		return sd.shopSellItemData[shopID];
	}
	
	/// <summary>
	/// Completion flags live in csd, the system save, so every slot shares them.
	/// </summary>
	public bool isREventOK(int id){		//指定したIDのイベントが終わっているならTRUE
		return csd.rEvents[id];
	}
	public void setREventOK(int id){	//指定したIDのイベントと終わっていることにする
		csd.rEvents[id] = true;
	}

	public int getREventCompNum(){
		int num = 0;
		foreach(bool event_r_flag in csd.rEvents){
			if(event_r_flag){
				num ++;
			}
		}
		return num;
	}
	public int getREventCompNumMax(){
		return 25;
	}
	/// <summary>
	/// Integer percent, truncated: 12 of 25 gives 48.
	/// </summary>
	public int getREventCompPer(){
		return (100 * getREventCompNum() / getREventCompNumMax());
	}
	//》１００％達成してから全クリ
	public bool isREventFullComp(){
		if(getREventCompNum() >= getREventCompNumMax()){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Counts as complete at 23 or more out of 25, while isREventFullComp needs all 25.
	/// </summary>
	public bool isREventComp(){
		//後から追加したりするかもしれないから２つ未完了でもOKにしとこう
		return (getREventCompNum() >= (getREventCompNumMax() - 2));
	}
	
	/// <summary>
	/// True only when the player holds at least one of each of the five listed item IDs. The first
	/// missing item ends the check.
	/// </summary>
	public bool isREventSecret(){
		bool getAllFLag = true;
		int[] secretItemIDs = {641, 642, 643, 644, 645};
		for(int i = 0;i < secretItemIDs.Length;i++){
			if(sd.playerData.getItemNum (secretItemIDs[i]) < 1){
				getAllFLag = false;
				break;
			}
		}
		return getAllFLag;
	}
}
