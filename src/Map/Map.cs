/*
 * Builds a tile map and spawns it lazily around the player, along with map-bound enemies. Start
 * restores the player from a new game or a save, then calls loadMapSet, which clears the old map
 * and reads the ground, upper-layer and encounter text resources. Each Update rescans rings of
 * tiles around the player and queues the unmarked ones. It builds a few queued tiles per frame and
 * shows the player once its own tile is marked. Building a tile also tries to place an encounter
 * enemy and events there; the enemy becomes active after a short delay. The static mapTipAri grid
 * and the static enemy list are shared with other classes through static methods.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Battle;
using Map;

namespace Map
{
	/// <summary>
	/// MonoBehaviour for the current map. The scene must supply the three parent objects, the name
	/// label and playerM before Start runs.
	/// </summary>
	public class Map : MonoBehaviour
	{
		#region　定義
		private MyWork w;
		private GameData gd;
		private EnemyDataLib lib_e;
		private MapNameDataLib lib_mapn;
		public GameObject ob_parent_jimen;
		public GameObject ob_parent_jimenUe;
		public GameObject ob_parent_event;
		public Text text_mapName;
		public Chara player;
		public MapChara playerM;
		private int mapWidth;
		private int mapHeight;
		/// <summary>
		/// Indexed [first, second], where the first index runs to mapWidth and becomes world -Z,
		/// and the second runs to mapHeight and becomes world X. A null cell means an empty entry
		/// in the file.
		/// </summary>
		private TipData[,] map;
		private TipData[,] mapUe;
		/// <summary>
		/// Marks a cell as queued or built. It is set when a cell is queued, not when it is built,
		/// so later scans never queue the same cell twice.
		/// </summary>
		private static bool[,] mapTipAri;
		public EventSys.EventPlacement eventP;
		public static int START_MAP_ID = 40;
		public static int START_MAP_X = 26;
		public static int START_MAP_Y = 17;
		public static float EVENT_RANGE = 2;
		public static int MAPTIPMAKE_RANGE = 32;
		/// <summary>
		/// Six tiles beyond the make range, so 38 with the default values.
		/// </summary>
		public static int MAPTIPDEL_RANGE = MAPTIPMAKE_RANGE+6;
		public static int mapID = 0;
		/// <summary>
		/// Removed entries are set to null rather than taken out, so index loops over the list stay
		/// valid until cleanEnemy compacts it.
		/// </summary>
		private static List<MapChara>list_enemy = new List<MapChara>();
		/// <summary>
		/// The player object is hidden until player_start becomes true. playerStartRe clears it on
		/// every map load.
		/// </summary>
		private bool player_start = false;
		private float player_start_wait = 0;
		/// <summary>
		/// Time since the last ring scan. load sets it to the full interval, so the first Update
		/// after a load scans at once.
		/// </summary>
		private float makeTipInArea_skip = 0;
		private float makeTipInArea_skipTime = 0.4f;
		/// <summary>
		/// FIFO queue of cells waiting for makeTip, filled by the ring scan.
		/// </summary>
		private List<MyWork.TilePos> list_stockTip = new List<MyWork.TilePos>();
		/// <summary>
		/// Tiles built per Update. On Android it is raised to 5 and stays at 5.
		/// </summary>
		private int makeTipByFrame_num = 3;

		public List<EncountData> list_encount = new List<EncountData>();
		/// <summary>
		/// Fixed pool of 100 pending enemy appearances. A null slot is free.
		/// </summary>
		private EnemyAppearTime[] enemyAppearTimeList = new EnemyAppearTime[100];

		#region　仲間リスト
		/// <summary>
		/// Adding an enemy also compacts the list, so null slots left by removeEnemy do not pile
		/// up.
		/// </summary>
		public static void entryEnemy(MapChara mc)
		{
			list_enemy.Add(mc);
			cleanEnemy();
		}

		/// <summary>
		/// 削除したくなったら使ってね。
		/// </summary>
		/// <param name="mc"></param>
		public static void removeEnemy(MapChara mc)
		{
			// Only the first matching entry is nulled, and the list keeps its length.
			for (int i=0;i<list_enemy.Count;i++)
			{
				if (list_enemy [i] == mc)
				{
					list_enemy [i] = null;
					break;
				}
			}
		}

		public static void cleanEnemy(){
			for (int i = 0; i < list_enemy.Count; i++) {
				if (list_enemy [i] == null) {
					// Steps i back because RemoveAt shifts the next element into slot i, and that
					// element still has to be checked.
					list_enemy.RemoveAt (i);
					i--;
				}
			}
		}

		/// <summary>
		/// Returns the live list itself, so callers see later adds, nulls and removals.
		/// </summary>
		public static List<MapChara> getAllEnemy(){
			return list_enemy;
		}
		#endregion
		#endregion
		#region 初期化関係
		void Start ()
		{
			
			w = new MyWork ();
			gd = GameObject.Find ("GameData").GetComponent<GameData> ();
			lib_e = gd.lib_e;
			lib_mapn = gd.lib_mapn;
			playerM.cdata = new Chara ();
			playerM.cdata.init (playerM.transform);


			// A save map ID below 1 means there is no saved position. The player then starts on
			// START_MAP_ID at the start tile.
			if (gd.sd.mapID < 1) {
				player = playerM.cdata;
				gd.sd.playerData.playerCharaData = playerM.cdata;
				// tipPosX receives START_MAP_Y (17) and tipPosY receives START_MAP_X (26), while
				// setPos is called with (26, 17).
				int startYX = START_MAP_Y;
				int startXX = START_MAP_X;
				player.tipPosX = startYX;
				player.tipPosY = startXX;
				player.setPos (startXX, startYX);
				// The camera target is set before loadMapSet, so the camera follows the player
				// while tiles are still being built.
				Camera.main.gameObject.transform.parent.gameObject.GetComponent<CameraCtr> ().setPosTarget ();
				loadMapSet (START_MAP_ID);
			} else {
				player = playerM.cdata;
				gd.sd.playerData.playerCharaData = playerM.cdata;
				// The saved character values are copied in first, so the tip and local positions
				// read below come from the save.
				gd.sd.playerData.playerCharaDataSave.toChara (gd.sd.playerData.playerCharaData);
				int startYX = gd.sd.playerData.playerCharaData.tipPosX;
				int startXX = gd.sd.playerData.playerCharaData.tipPosY;
				player.tipPosX = startYX;
				player.tipPosY = startXX;
				// The same crossing happens here: tipPosY goes first to setPosForSaveLoad, and the
				// saved local X/Z offsets are restored too.
				player.setPosForSaveLoad (startXX, startYX, gd.sd.playerData.playerCharaData.localPosX,gd.sd.playerData.playerCharaData.localPosZ);
				Camera.main.gameObject.transform.parent.gameObject.GetComponent<CameraCtr> ().setPosTarget ();
				loadMapSet (gd.sd.mapID);
				PlayerStatusBar.upShowStatic ();
			}
		}

		/// <summary>
		/// Runs each frame until it succeeds. It waits for the player's own cell to be marked, then
		/// for a further 0.6 seconds, and only then activates the player object.
		/// </summary>
		private void playerStartLoop(){
			if (player_start) {
				return;
			}

			if (player == null) {
				player = playerM.cdata;
			}

			if (!isMapTipAri (player.tipPosX, player.tipPosY)) {
				return;
			}

			// This only resets when the timer is not positive. From the first frame the cell is
			// marked, it counts down 0.6 s once.
			if (player_start_wait <= 0) {
				player_start_wait = .6f;
			}
			player_start_wait -= Time.deltaTime;
			if (player_start_wait > 0) {
				return;
			}
			// After this point the early return skips all later work until playerStartRe.
			playerM.gameObject.SetActive (true);
			player_start = true;
		}

		private void playerStartRe(){
			player_start = false;
			player_start_wait = 0;
			playerM.gameObject.SetActive (false);
		}
		#endregion
		#region アップデート
		/// <summary>
		/// The order matters: playerStartLoop reads marks made by earlier scans, and the scan fills
		/// the queue that makeTipByFrame then drains.
		/// </summary>
		void Update ()
		{
			playerStartLoop ();
			makeTipInAreaLoop ();
			makeTipByFrame ();
			enemyAppearTimeLoop ();
			eventP.enemyAppearTimeLoop ();
		}

		#endregion
		#region　マップの読みこみ
		/// <summary>
		/// 指定マップの読み込み。
		/// </summary>
		/// <param name="mapID">Map id.</param>
		public void loadMapSet(int mapID){
			// The static mapID is set first, so the encounter death checks and the map-40 swap in
			// the ring scan use the new map.
			Map.mapID = mapID;
			gd.s.bgmStop ();
			gd.s.bgm ("sound/bgm/Game/"+lib_mapn.getS(mapID,MapNameDataLib.Para.BGM));
			if (SaveData.isJapanese ()) {
				text_mapName.text = lib_mapn.getS(mapID,MapNameDataLib.Para.NAME);
			} else {
				text_mapName.text = lib_mapn.getS(mapID,MapNameDataLib.Para.NAME_EN);
			}
			// The old map is torn down and the player hidden before loading. clearTipByFrame drops
			// queued cells that belong to the old grid size.
			destroyMap ();
			playerStartRe ();
			gd.zakoListClear ();
			clearTipByFrame ();
			string fileName = "map" + mapID;
			eventP = new EventSys.EventPlacement (ob_parent_event, gd,mapID);
			// Creates save data for a map on its first visit, so per-map state has a slot to write
			// into.
			if (gd.sd.mapData [mapID] == null) {
				gd.sd.mapData [mapID] = new MapData ();
			}
			// Events load last. Grid cells may be built from the next Update on, and each build
			// calls eventP.appear.
			load (fileName);
			loadEncountData(fileName);
			eventP.load (fileName);
		}

		/// <summary>
		/// 現在の地面を全て破棄する。
		/// </summary>
		public void destroyMap(){
			// GetComponentsInChildren includes the parent's own transform, so the root is skipped
			// by its name.
			Transform[] transforms = ob_parent_jimen.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < transforms.Length; i++)
			{
				if(!transforms[i].name.Equals("Jimen"))
				{
					Destroy(transforms[i].gameObject);
				}
			}
			Transform[] transforms3 = ob_parent_jimenUe.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < transforms3.Length; i++)
			{
				if(!transforms3[i].name.Equals("JimenUe"))
				{
					Destroy(transforms3[i].gameObject);
				}
			}

			// Under the event parent, the root, the Player object and its children and
			// grandchildren are kept. Everything else there is destroyed.
			Transform[] transforms2 = ob_parent_event.transform.GetComponentsInChildren<Transform>();
			for (int i = 0; i < transforms2.Length; i++)
			{
				if(transforms2[i].name.Equals("Event"))
				{
					continue;
				}
				if (transforms2 [i].name.Equals ("Player"))
				{
					continue;
				}
				if (transforms2 [i].parent.name.Equals ("Player"))
				{
					continue;
				}
				if (transforms2 [i].parent.parent!=null&&transforms2 [i].parent.parent.name.Equals ("Player"))
				{
					continue;
				}
				Destroy(transforms2[i].gameObject);
			}
			// Enemies are destroyed but left in the list. The destroy and nulls happen through
			// other code.
			for (int i = 0; i < list_enemy.Count; i++)
			{
				if (list_enemy[i] != null)
				{
					Destroy(list_enemy[i].gameObject);
				}
			}
			// Enemies still waiting to appear are inactive, so they are destroyed from the pool
			// and their slots are freed.
			for (int i = 0; i < enemyAppearTimeList.Length; i++)
			{
				if (enemyAppearTimeList[i] != null)
				{
					Destroy(enemyAppearTimeList[i].enemy);
					enemyAppearTimeList[i] = null;
				}
			}
		}

		/// <summary>
		/// 地面を読みこむ。ファイル名：fileName 前：fileName 上：fileName_ue
		/// </summary>
		/// <param name="fileName">File name.</param>
		private void load(string fileName){
			// The file is comma-separated: width, height, then one entry per cell. The upper-layer
			// file uses the same layout, and its own size fields are ignored.
			string[] str = w.loadRText("Data/Map/"+fileName).Split(new char[]{','});
			mapWidth = int.Parse(str[0]);		
			mapHeight = int.Parse(str[1]);
			string[] strTip = new string[str.Length-2];
			for (int i=2;i<str.Length;i++) {
				strTip [i - 2] = str [i];
			}

			str = w.loadRText ("Data/Map/" + fileName+"_ue").Split (new char[]{ ',' });
			string[] strUe = new string[str.Length - 2];
			for (int i = 2; i < str.Length; i++) {
				strUe [i - 2] = str [i];
			}
			// mapTipAri is replaced with a new all-false grid, so every cell of the new map will
			// be queued again.
			map = new TipData[mapWidth,mapHeight];
			mapUe = new TipData[mapWidth,mapHeight];
			mapTipAri = new bool[mapWidth,mapHeight];
			for (int y = 0; y < mapWidth; y++) {
				for (int x = 0; x < mapHeight; x++) {
					// Row-major over the first index. With width 3 and height 2, entry 5 gives
					// first = 2 and second = 1.
					int posi = y * mapHeight+x;
					load_setTip (strTip [posi], y, x, map);
					load_setTip (strUe [posi], y, x, mapUe);
				}
			}
			makeTipInArea_skip = makeTipInArea_skipTime;
		}

		/// <summary>
		/// A blank entry leaves the cell null. An entry holds a name, optionally followed by colon
		/// fields, where the fourth and fifth fields give the width and height; otherwise the tile
		/// is 1×1.
		/// </summary>
		private void load_setTip(string tip,int x,int y,TipData[,] map){
			if (tip.Trim ().Length >= 1) {
				string[] g = tip.Split (new char[]{ ':' });
				TipData td = new TipData ();
				td.tip=g[0];
				td.x = x;
				td.y = y;
				if (g.Length>1) {
					td.width = int.Parse (g [3]);
					td.height = int.Parse (g [4]);
				} else {
					td.width = 1;
					td.height = 1;
				}
				map [x, y] = td;
			}
		}

		/// <summary>
		/// One parsed cell: the resource name, its grid indices and its footprint in cells.
		/// </summary>
		private class TipData
		{
			public int x;
			public int y;
			public int width;
			public int height;
			public string tip = string.Empty;
		}


		/// <summary>
		/// Instantiates the ground and upper objects for one cell under their parents. It then
		/// tries to spawn an encounter enemy and place events there, even when both layers are
		/// empty.
		/// </summary>
		private void makeTip(int x, int y)
		{
			if(map[x,y] != null)
			{
				GameObject ob = null;
				// Most ground tiles share one base prefab and only swap in a material named after
				// the tile. The names listed in isJimenTipPrefabs have their own prefabs instead.
				if (!isJimenTipPrefabs (map [x, y].tip)) {
					ob = (GameObject)Instantiate (w.loadR ("Prefabs/Map/Jimen/" + "JimenBase"));
					Renderer ren = ob.GetComponent<Renderer> ();
					ren.sharedMaterial =(Material)Instantiate(w.loadR("Prefabs/Map/Jimen/"+map[x,y].tip));
					ob.transform.SetParent (ob_parent_jimen.transform);
					// The second index maps to world X and the first to world -Z.
					ob.transform.localPosition = new Vector3 (y, 0, -x);
				} else {
					ob = (GameObject)Instantiate (w.loadR ("Prefabs/Map/JimenPrefabs/" + map [x, y].tip));
					ob.transform.SetParent (ob_parent_jimen.transform);
					ob.transform.localPosition = new Vector3 (y, ob.transform.position.y, -x);
				}
				if (ob != null) {
					ob.SetActive (true);
				}
				if (ob != null) {
					Tip t = ob.GetComponent<Tip> ();
					t.setInit (player, x, y, Tip.Type.JIMEN);
				}
			}
			if(mapUe[x,y] != null)
			{
				GameObject ob = (GameObject)Instantiate (w.loadR ("Prefabs/Map/JimenUe/" + mapUe [x, y].tip));
				ob.transform.SetParent (ob_parent_jimenUe.transform);
				// The object is centred on its footprint. A width of 3 gives an offset of -1 along
				// Z, and a height of 2 gives +0.5 along X.
				float sa = -(mapUe [x, y].width - 1) * 0.5f;
				float sa2 = (mapUe [x, y].height - 1) * 0.5f;
				ob.transform.localPosition = new Vector3 (y+sa2, ob.transform.position.y, -x+sa);
				ob.SetActive (true);
				Tip t = ob.GetComponent<Tip> ();
				t.setInit (player, x, y, Tip.Type.JIMENUE);
				MapName mapName = ob.GetComponent<MapName> ();
				if (mapName != null) {
					// Takes the first name found in the 3×3 neighbourhood. Offsets are tried with
					// the first index at -1, 0, 1 in the outer loop and the second index inside
					// it.
					int[] by = new int[]{ -1, 0, 1 };
					int[] bx = new int[]{ -1, 0, 1 };
					for (int ii = 0; ii < by.Length; ii++) {
						bool breakFlag = false;
						for (int iii = 0; iii < by.Length; iii++) {
							int posX = x + bx [ii];
							int posY = y + by [iii];
							string name = lib_mapn.getNameByPos (posY, posX);
							if (name != null) {
								mapName.setText (name);
								breakFlag = true;
								break;
							}
						}
						if (breakFlag) {
							break;
						}
					}
				}


			}
			appearEnemy (x, y);
			eventP.appear (x, y);
		}

		private bool isJimenTipPrefabs(string tipname){
			string[] ss = new string[]{ "maptip_0000_1", "maptip_0001_2", "maptip_0002_3", "maptip_0031_32", "maptip_0032_33","maptip_0048_49","maptip_0049_50" };
			for (int i = 0; i < ss.Length; i++) {
				if (tipname.Equals (ss [i])) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Throttled to once per makeTipInArea_skipTime (0.4 s). It queues unmarked cells in square
		/// rings around the player, nearest first, up to a budget.
		/// </summary>
		private void makeTipInAreaLoop(){
			makeTipInArea_skip += Time.deltaTime;
			if (makeTipInArea_skip < makeTipInArea_skipTime) {
				return;
			}
			makeTipInArea_skip = 0;

			int makeMax = MAPTIPMAKE_RANGE;
			int numMax = 20;
			bool allCheckFlag = false;
			// When the player's own cell is unmarked (just after a load or teleport), the budget
			// rises to (32·32+1)/5 = 205. The whole queue is then built this frame, not spread
			// over frames.
			if (!mapTipAri [player.tipPosX, player.tipPosY]) {
				numMax = (makeMax * makeMax + 1) / 5;
				allCheckFlag = true;
				//手描きのファイルの縦横を逆にしているせいで
				if (mapID == 40) {
					int s = player.tipPosX;
					player.tipPosX = player.tipPosY;
					player.tipPosY = s;
				}
			}
			int playerTipPosX = player.tipPosX;
			int playerTipPosY = player.tipPosY;
			// Step directions for the four sides of ring i. Each side starts at a corner, and with
			// its 2i+1 steps the sides cover the ring's whole edge.
			int[] rx = new int[]{ 0,-1, 0, 1};
			int[] ry = new int[]{1, 0,-1, 0};
			// Radii 0 to 15, so the scan reaches at most a 31×31 square. Corners and the centre
			// are visited more than once, but the mark check queues them only once.
			for (int i = 0; i < makeMax/2; i++) {
				int[] rcX = new int[]{ playerTipPosX - i, playerTipPosX + i, playerTipPosX + i, playerTipPosX - i };
				int[] rcY = new int[]{ playerTipPosY - i, playerTipPosY - i, playerTipPosY + i, playerTipPosY + i };
				for (int ii = 0; ii < 4; ii++) {
					for (int iii = 0; iii < 1 + i * 2; iii++) {
						int x = rcX [ii] + iii * rx [ii];
						int y = rcY [ii] + iii * ry [ii];
						if (   x < 0
						    || x >= mapWidth
						    || y < 0
						    || y >= mapHeight
						   ) {
							continue;
						}
						// Only newly queued cells use up the budget (20 normally), so cells
						// already marked cost nothing.
						if (!mapTipAri [x, y]) {
							addTipByFrame (x, y);
							mapTipAri [x, y] = true;
							numMax--;
						}
						if (numMax <= 0) {
							break;
						}
					}
					if (numMax <= 0) {
						break;
					}
				}
				if (numMax <= 0) {
					break;
				}
			}
			if (allCheckFlag) {
				makeTipByFrame (makeMax*makeMax+1);
			}
		}

		private void clearTipByFrame(){
			list_stockTip.Clear ();
		}

		private void addTipByFrame(int x,int y){
			list_stockTip.Add (new MyWork.TilePos (x, y));
		}

		/// <summary>
		/// Builds up to makeTipByFrame_num queued tiles each frame, which spreads the instantiation
		/// cost.
		/// </summary>
		private void makeTipByFrame(){
			if (Application.platform == RuntimePlatform.Android) {
				makeTipByFrame_num = 5;
			}
			makeTipByFrame (makeTipByFrame_num);
		}

		private void makeTipByFrame(int x){
			if (list_stockTip.Count < 1) {
				return;
			}
			for (; x > 0 && list_stockTip.Count>0;x--) {
				MyWork.TilePos tilePos = list_stockTip [0];
				makeTip (tilePos.x, tilePos.y);
				// The head is removed only after makeTip returns, so the queue stays FIFO.
				list_stockTip.RemoveAt (0);
			}
		}

		/// <summary>
		/// 渡されたタイル位置から周りも確認する。
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		private void makeTipInAreaTipCheckStart(int x,int y){
			// Depth-first fill from a cell in random directions, building cells at once rather
			// than queuing them. It stops after 15 new cells, or after 32·32·4 = 4096 visits in
			// total.
			makeTipInAreaTipCheck_makeMax = 15;
			makeTipInAreaTipCheck_range = MAPTIPMAKE_RANGE * MAPTIPMAKE_RANGE * 4;
			makeTipInAreaTipCheck (x, y);
		}
		private int makeTipInAreaTipCheck_makeMax = 0;
		private int makeTipInAreaTipCheck_range = 0;

		private void makeTipInAreaTipCheck(int x, int y)
		{
			makeTipInAreaTipCheck_range--;
			if (makeTipInAreaTipCheck_range <= 0) {
				return;
			}

			if (!mapTipAri [x, y]) {
				makeTip (x, y);
				mapTipAri [x, y] = true;
				makeTipInAreaTipCheck_makeMax--;
				if (makeTipInAreaTipCheck_makeMax <= 0) {
					return;
				}
			}
			// Ten random swaps shuffle the four direction indices, so the fill spreads unevenly.
			int[] r = new int[]{ 0, 1, 2, 3 };
			for (int i = 0; i < 10; i++) {
				//ランダムに入れ替える
				int ri1 = w.random (r.Length);
				int ri2 = w.random (r.Length);
				int rt1 = r [ri1];
				r [ri1] = r [ri2];
				r [ri2] = rt1;
			}
			for (int i = 0; i < 4; i++) {
				int pa = x + MyWork.Dir.x ((MyWork.Direction)r[i]);
				int pb = y + MyWork.Dir.y ((MyWork.Direction)r[i]);
				if (pa < 0 || pb < 0
				    || pa >= mapWidth
				    || pb >= mapHeight
				   ) {
					continue;
				}
				if (!mapTipAri [pa, pb]) {
					makeTipInAreaTipCheck (pa, pb);
				}
			}
		}

		/// <summary>
		/// Clearing a mark lets the next ring scan queue that cell again.
		/// </summary>
		public static void offMapTipAri(int x,int y){
			mapTipAri [x, y] = false;
		}

		/// <summary>
		/// Out-of-range coordinates return false, not an exception.
		/// </summary>
		public static bool isMapTipAri(int x,int y){
			if (x < 0 || x >= mapTipAri.GetLength (0) || y < 0 || y >= mapTipAri.GetLength (1)) {
				return false;
			}
			return mapTipAri[x,y];
		}
		#endregion
		#region エンカウントデータ関係

		/// <summary>
		/// Each non-blank line holds tab-separated fields: x, y, a boss flag (1 means boss), then
		/// pairs of enemy ID and per value.
		/// </summary>
		private void loadEncountData(string fileName){
			string[] fr = w.loadRText ("Data/Map/" + fileName + "_encount").Split (new char[]{ '\n' });
			list_encount.Clear ();
			if (fr == null) {
				return;
			}
			for (int i = 0; i < fr.Length; i++) {
				if (fr [i].Trim ().Length < 1) {
					continue;
				}
				string[] f = fr [i].Split (new char[]{ '\t' });
				EncountData ed = new EncountData ();
				ed.x = int.Parse (f [0]);
				ed.y = int.Parse (f [1]);
				ed.boss = (int.Parse (f [2]) == 1 ? true : false);
				// The pair loop continues only while the index is below the field count minus
				// three. A 9-field line gives pairs from fields 3–4 and 5–6.
				for (int ii = 3; ii < f.Length-3; ii+=2) {
					ed.addEnemy (int.Parse (f [ii]), int.Parse (f [ii + 1]));
				}
				list_encount.Add (ed);
			}
		}

		//▼エンカウントデータ
		public class EncountData{
			public int x;
			public int y;
			public bool boss;
			public List<Enemy> enemies = new List<Enemy> ();

			public EncountData(){
			}

			public void addEnemy(int id,int per){
				enemies.Add (new Enemy (id, per));
			}

			public class Enemy{
				public int id;
				public int per;

				public Enemy(int id,int per){
					this.id = id;
					this.per = per;
				}
			}
		}

		/// <summary>
		/// エンカウントデータを参照し敵を配置する。
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		public bool appearEnemy(int x,int y){
			// Spawning is refused when there is no encounter point here, when a boss or common
			// enemy here is recorded dead, when a live enemy already has this base tile, or when
			// no ID is chosen.
			if (player == null) {
				return false;
			}
			EncountData e = checkEnemyPoint (x, y);
			if (e == null) {
				return false;
			}
			if (gd.isBossDead (mapID, x, y)) {
				return false;
			}
			if (gd.isZakoDead (mapID, x, y)) {
				return false;
			}
			if (isEnemyActive (x, y)) {
				return false;
			}
			int encountID = calcAppearEnemy (e);
			if (encountID < 1) {
				return false;
			}
			addEnemyAppearTime(makeEnemy(encountID,x,y));
			return true;
		}

		/// <summary>
		/// 指定ポイントがエンカウントポイントかチェックし、データを返す。
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		private EncountData checkEnemyPoint(int x,int y){
			foreach(EncountData e in list_encount){
				if (e.x == x && e.y == y) {
					return e;
				}
			}
			return null;
		}

		/// <summary>
		/// 出現する敵を計算する。
		/// </summary>
		/// <returns>敵ID</returns>
		/// <param name="e">Encount data.</param>
		private int calcAppearEnemy(EncountData e){
			//ボス
			if (e.boss) {
				// A boss point always spawns its first listed enemy.
				return e.enemies [0].id;
			}
			//コモン確立計算
			int si=100;
			while (true) {
				si--;
				if (si <= 0) {
					return 1;//足りなかったらスライム。
				}
				int i = w.random (e.enemies.Count);
				EncountData.Enemy ee = e.enemies [i];
				if (ee.id == 0) {
					continue;
				}
				if (w.kakuritu (ee.per)) {
					return ee.id;
				}
			}
		}

		/// <summary>
		/// 敵を配置する。
		/// </summary>
		/// <returns>The enemy.</returns>
		/// <param name="id">Identifier.</param>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		private GameObject makeEnemy(int id,int x,int y){
			// The enemy is placed at the same world position as the cell (second index on X, first
			// on -Z). It stays inactive until its appearance delay runs out.
			GameObject ob = (GameObject)Instantiate (w.loadR ("Prefabs/Map/Charas/Enemy"));
			ob.transform.SetParent (ob_parent_event.transform);
			ob.transform.localScale = Vector3.one;
			ob.transform.position = new Vector3 (y, 0.5f, -x);
			MapChara mc = ob.GetComponent<MapChara> ();
			mc.init(lib_e.get (id, EnemyDataLib.Para.IMG_ID),MapChara.Type.ENEMY,id,lib_e.get(id,EnemyDataLib.Para.IMG_SIZE),this);
			mc.setBaseMapPos (x, y);
			ob.SetActive (false);
			return ob;
		}

		private class EnemyAppearTime{
			public GameObject enemy;
			public float time;

			public EnemyAppearTime(GameObject enemy,float time){
				this.enemy = enemy;
				this.time = time;
			}
		}
		/// <summary>
		/// 出現時のアニメーション。
		/// </summary>
		private void enemyAppearTimeLoop(){
			// Counts down each pending enemy by the frame time. It activates the enemy and frees
			// its slot once the delay is used up.
			for(int i=0;i<enemyAppearTimeList.Length;i++){
				EnemyAppearTime eat = enemyAppearTimeList [i];
				if (eat == null) {
					continue;
				}
				eat.time-=Time.deltaTime;
				if (eat.time <= 0) {
					eat.enemy.SetActive (true);
					enemyAppearTimeList [i] = null;
				}
			}
		}

		/// <summary>
		/// Takes the first free slot with a 0.5 s delay. When all 100 slots are taken, nothing is
		/// recorded and the enemy stays inactive.
		/// </summary>
		private void addEnemyAppearTime(GameObject enemy){
			for(int i=0;i<enemyAppearTimeList.Length;i++){
				EnemyAppearTime eat = enemyAppearTimeList [i];
				if (eat != null) {
					continue;
				}
				eat = new EnemyAppearTime (enemy,0.5f);
				eat.enemy.SetActive (false);
				enemyAppearTimeList [i] = eat;
				break;
			}
		}

		/// <summary>
		/// 表示されているタイル位置の敵がいるかどうかを返す。
		/// </summary>
		/// <returns><c>true</c>, if enemy active was ised, <c>false</c> otherwise.</returns>
		/// <param name="x">X.</param>
		/// <param name="y">Y.</param>
		private bool isEnemyActive(int x,int y){
			// Compares base map positions, so an enemy that has moved away still blocks a new
			// spawn at its home tile.
			foreach (MapChara mc in list_enemy) {
				if (mc != null && mc.isBaseMapPos (x, y)) {
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
