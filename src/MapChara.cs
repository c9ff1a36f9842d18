/*
 * Drives one map character (player, NPC, camera or enemy) chosen by its Type, which init stores
 * before Start reads it. Start finds the shared GameData, loads the sprite sheet, and runs player
 * or enemy setup; enemy setup turns table values into HP, power, guard, attack time and ranges,
 * and registers the enemy with the map. Each frame Update runs movement, the sprite animations,
 * the auto-delete check and cdata.loop for every type; enemies then wander or chase, attack on a
 * timer through the guard gauge, and bosses run a WAIT/ACTION/STOP state machine, all paused by
 * one static stop flag. calcDamage and calcMagicDamage compute hit points, and damage() applies
 * them, shows popups and handles death: resurrection or game over for the player, rewards, a
 * defeat record and player level-up for enemies.
 */
using UnityEngine;

using Game;
using Map;
using Battle;

public class MapChara : MonoBehaviour {

	/// <summary>
	/// Helper created in Start; used here for resource loading, random rolls (random, kakuritu) and
	/// ray hits.
	/// </summary>
	private MyWork w;
	/// <summary>
	/// Found in Start through the scene object named "GameData"; gives access to save data, data
	/// libraries, sound and reward formulas.
	/// </summary>
	private GameData gd;
	private EnemyDataLib lib_e;
	
	/// <summary>
	/// Selects which branches run: PLAYER gets the status bar, level-ups and game over; ENEMY gets
	/// AI, attacks and boss logic; CAMERA skips the sprite change and auto-delete.
	/// </summary>
	public enum Type{
		NPC,
		PLAYER,
		CAMERA,
		ENEMY,
	}

	/// <summary>
	/// Number of the sprite folder "Images/Map/Charas/c{id}"; below 1, setCharaOff hides the
	/// renderer and its first child.
	/// </summary>
	public int charaImgID = 1;
	public SpriteRenderer spriteRenderer;
	/// <summary>
	/// Sprite sheet loaded by loadSprite; the walk animation does nothing while it is null and uses
	/// indices 0 to 2.
	/// </summary>
	private  Sprite[] sprites_img;

	private Transform tra;
	public float basePosY;
	/// <summary>
	/// World y of the sprite after scaling, the height the jump animation returns to.
	/// </summary>
	private float basePosYChara;
	/// <summary>
	/// Local y of the sprite, the point the front-step animation snaps back to.
	/// </summary>
	private float baseLocalPosYChara;
	private Vector3 basePos;
	/// <summary>
	/// Start-time local position; used as the boss leash centre and as the square recorded when the
	/// enemy is defeated.
	/// </summary>
	private Vector3 basePosLocal;
	/// <summary>
	/// For enemies, the sibling object named "Player"; it stays null for other types, and every
	/// enemy check that uses it returns early while it is null.
	/// </summary>
	private MapChara player;
	private PlayerStatusBar playerStatusBar;
	private EnemyStatusBar enemyStatusBar;

	public Type type;

	/// <summary>
	/// Stats and map-square data; Awake creates one when none is assigned.
	/// </summary>
	public Map.Chara cdata;

	public CharacterController charaC;

	private int enemyID;

	/// <summary>
	/// True when the enemy's STRONG value is 4; HP is then fixed at 3 and every hit deals only 0 or
	/// 1.
	/// </summary>
	private bool metal;

	/// <summary>
	/// -1 marks "not set"; isBaseMapPos compares against these.
	/// </summary>
	private int baseMapPosX = -1, baseMapPosY = -1;


	/// <summary>
	/// Enemy setup adds 0.5 per TRACK_RANGE step to look_range and per ATTACK_RANGE step to
	/// attack_range; Start overwrites attack_time from cdata.
	/// </summary>
	public float look_range = 5.0f;
	public float attack_range = 1.5f;
	public float attack_time = 2.0f;

	/// <summary>
	/// Scale factor applied once in Start by setImgSize.
	/// </summary>
	private int imgBai = 1;

	private Map.Map map;

	//移動用変数
	private float move_speed = 8;
	/// <summary>
	/// Set by move() and cleared by moveLoop on arrival or by a collision with a "Chara" object.
	/// </summary>
	private bool move_on;
	private Vector3 move_pos;

	//敵ボス
	private enum EnemyBossScene{
		NONE,
		WAIT,
		ACTION,
		STOP,
	}
	/// <summary>
	/// Starts in WAIT; every later change goes through bossSceneChange so the state's entry method
	/// runs.
	/// </summary>
	private EnemyBossScene enemy_boss_s = EnemyBossScene.WAIT;
	private bool enemy_boss;
	/// <summary>
	/// Distance that wakes a waiting boss, and also the leash for its chase point and for the
	/// give-up timer.
	/// </summary>
	private float enemy_boss_range = 4;
	private float bossWaitPlayerCheck_skip;
	private float boss_bgm_wait;
	/// <summary>
	/// Seconds the player must stay continuously out of range before the boss goes to STOP.
	/// </summary>
	private float bossAction_playerNoRange_time = 5.0f;
	private float bossAction_playerNoRange_c;

	/// <summary>
	/// Countdown to the next reinforcement wave; starting at 0 makes the first wave appear on the
	/// first ACTION frame.
	/// </summary>
	private float lastbossAppearZako_time_c;

	//enemy用動き挙動
	private float enemyMove_wait_time = 3;
	/// <summary>
	/// Enemy AI alternates a wait phase and a walk phase; a new target is chosen only when both
	/// timers are at or below zero, and the first wait lasts 3 seconds.
	/// </summary>
	private float enemyMove_walk_time;
	/// <summary>
	/// Spawn-time local position, the centre of the random wander circle of radius enemyMove_range.
	/// </summary>
	private Vector3 enemyMove_basePos = Vector3.zero;
	private Vector3 enemyMove_movePos = Vector3.zero;
	private float enemyMove_range = 3.0f;
	private float enemyMove_speed = 5.0f;

	//攻撃時間用
	private float attack_c;
	/// <summary>
	/// True from the moment the guard gauge starts until the hit lands or misses; wander and new
	/// attacks are suspended meanwhile.
	/// </summary>
	private bool attack_now;
	private float attack_now_c;
	/// <summary>
	/// Percent damage cut set by enemyAttackQuick and cleared after the hit.
	/// </summary>
	private float guard_downPer;

	//自動deleteするか調べる時間
	private float autoDel_skip;

	//挙動処理
	private float anime_walk_time = 0.2f;
	/// <summary>
	/// Seconds since the last walk frame change.
	/// </summary>
	private float anime_walk_c;
	/// <summary>
	/// Frame order 1,0,1,2 gives a back-and-forth walk cycle; at 0.2 seconds per step one cycle
	/// takes 0.8 seconds.
	/// </summary>
	private int[] animeT = {1,0,1,2};
	private int anime_walk_index;

	private float anime_blink_time = 0.2f;
	private float anime_blink_c;
	/// <summary>
	/// While true, the renderer toggles visibility every frame for anime_blink_time seconds.
	/// </summary>
	private bool anime_blink_on;

	private bool anime_jump_on;
	private int anime_jump_tabel_index;
	private float anime_jump_table_c;
	/// <summary>
	/// Jump heights, divided by 3 when applied, so the peak is about 0.33 units; each entry is held
	/// 0.025 seconds, so the 7 entries take about 0.175 seconds.
	/// </summary>
	private float[] anime_jump_table = {
		0.5f,
		0.8f,
		1.0f,
		1.0f,
		1.0f,
		0.8f,
		0.5f,
	};

	private float anime_bound_time = 0.03f;
	private float anime_bound_c;
	private bool anime_bound_on;
	private Vector3 anime_bound_basePos;
	private int anime_bound_index;
	private float anime_bound_height = 0.2f;
	/// <summary>
	/// Four hops of falling height, each returning to 0, scaled by anime_bound_height; the first
	/// hop peaks at 0.2 units, and 20 entries at 0.03 seconds each last about 0.6 seconds.
	/// </summary>
	private float[] anime_bound_table = {
		0.5f,
		1.0f,
		0.5f,
		0,
		0.4f,
		0.7f,
		0.4f,
		0,
		0.3f,
		0.5f,
		0.3f,
		0,
		0.15f,
		0.3f,
		0.15f,
		0,
		0.05f,
		0.1f,
		0.05f,
		0,
	};

	private bool anime_frontStep_on;
	/// <summary>
	/// Step 0 lunges the sprite toward the target, step 1 brings it back to its base local
	/// position.
	/// </summary>
	private int anime_frontStep_s;
	private Transform anime_frontStep_my;
	private Vector3 anime_frontStep_pos = Vector3.zero;
	private Vector3 anime_frontStep_basePos = Vector3.zero;

	/// <summary>
	/// Static, so one flag is shared by every MapChara; while true, enemy AI, attacks and boss
	/// logic halt, but movement and animations still run.
	/// </summary>
	private static bool ALLENEMY_STOP_ON = false;

	public void setBaseMapPos(int x, int y){
		baseMapPosX = x;
		baseMapPosY = y;
	}

	public bool isBaseMapPos(int x, int y){
		if(x == baseMapPosX && y == baseMapPosY){
			return true;
		}
		return false;
	}

	public bool isType(Type type){
		return type == this.type;
	}

	public void init(int imgID, Type type, Map.Map map){
		init(imgID, type, 0, 1, map);
	}

	/// <summary>
	/// The values stored here are read in Start, so setting them after Start does not redo sprite
	/// scaling or enemy setup.
	/// </summary>
	public void init(int imgID, Type type, int enemyID, int imgBai, Map.Map map){
		this.charaImgID = imgID;
		this.type = type;
		this.enemyID = enemyID;
		this.imgBai = imgBai;
		this.map = map;
	}

	/// <summary>
	/// A cdata assigned beforehand is kept; only when it is null is a new one created and bound to
	/// this transform.
	/// </summary>
	void Awake(){
		if(cdata != null || cdata != null && !cdata.isNull()){
			return;
		}
		cdata = new Map.Chara();
		cdata.init(transform);
	}

	// Use this for initialization
	void Start () {
		// GameData has to be found first because enemy setup reads lib_e and save data through it.
		w = new MyWork();
		gd = GameObject.Find("GameData").GetComponent<GameData>();
		lib_e = gd.lib_e;

		tra = transform;
		basePosY = tra.position.y;
		basePos = tra.position;
		basePosLocal = tra.localPosition;

		// Scaling runs before the base heights are read, so the jump and front-step animations
		// return to the enlarged position.
		if(spriteRenderer != null){
			setImgSize(imgBai);
			basePosYChara = spriteRenderer.gameObject.transform.position.y;
			baseLocalPosYChara = spriteRenderer.transform.localPosition.y;
		}

		// The camera has no sprite sheet to show.
		if(!isType(Type.CAMERA)){
			changeImg(charaImgID);
		}

		// The first player registers its cdata into save data when none is stored yet; an existing
		// entry is left alone.
		enabledLoadData();


		playerInit();
		enemyInit();

		// Read last so enemies pick up the ATTACKTIME that setEnemyPara just wrote, while the
		// player's comes from its own stats.
		attack_time = cdata.getPF(Chara.ParaF.ATTACKTIME);

	}
	
	// Update is called once per frame
	void Update () {
		// Movement and animations run every frame for all types, even during the global stop; only
		// the enemy block below honours the stop flag.
		moveLoop();
		anime_walk_loop();
		anime_blink_loop();
		anime_bound_loop();
		anime_jump_loop();
		anime_frontStepLoop();

		// autoDel can destroy this object; Unity destroys it only after this frame's updates, so
		// the rest of Update still runs once.
		autoDel();

		cdata.loop();

		if(isType(Type.ENEMY)){
			if(MapChara.isAllEnemyStop()){
				return;
			}
			enemyMove();
			enemyAttack();
			enemyAttackLoop();
			bossLoop();
		}

	}

	private void playerInit(){
		if(!isType(Type.PLAYER)){
			return;
		}
		// Relies on a "Canvas" object with a child named "PlayerStatus".
		playerStatusBar = GameObject.Find("Canvas").transform.FindChild("PlayerStatus").gameObject.GetComponent<PlayerStatusBar>();
		playerStatusBar.upShow();
	}

	private void enabledLoadData(){
		if(this.isType(Type.PLAYER) && gd.sd.playerData.playerCharaData == null){
			gd.sd.playerData.playerCharaData = cdata;
		}
	}

	/// <summary>
	/// The path is built from the argument, e.g. 1000 loads "Images/Map/Charas/c1000".
	/// </summary>
	private void loadSprite(int charaImgID){
		setCharaOff();
		sprites_img = w.loadRSprites("Images/Map/Charas/c"+charaImgID);
	}

	/// <summary>
	/// Skipped while the renderer is off, so blink's hidden frames do not receive a new walk frame.
	/// </summary>
	private void setSprite(int index){
		if(!spriteRenderer.enabled){
			return;
		}
		spriteRenderer.sprite = sprites_img[index];
	}

	private void setCharaOff(){
		if(charaImgID < 1){
			spriteRenderer.enabled = false;
			Transform child = spriteRenderer.transform.GetChild(0);
			child.gameObject.GetComponent<SpriteRenderer>().enabled = false;
			return;
		}
	}

	/// <summary>
	/// Worked example: bai 2 doubles the scale and raises local y by 0.419; bai 3 triples it and
	/// raises it by 0.838; bai 1 changes nothing.
	/// </summary>
	private void setImgSize(int bai){
		spriteRenderer.transform.localScale *= bai;
		Vector3 v = spriteRenderer.transform.localPosition;
		v.y += (bai-1) * 0.419f;
		spriteRenderer.transform.localPosition  = v;
	}


	/// <summary>
	/// On a left click, casts a ray against the "Ground" layer and walks to the hit object only if
	/// it is tagged "Jimen".
	/// </summary>
	private void moveTapLoop(){
		if(!isType(Type.PLAYER)){
			return;
		}

		if (!Input.GetMouseButtonDown(0)){
			return;
		}

        RaycastHit hit_obj = w.hitRay(Input.mousePosition, "Ground");
        if (hit_obj.transform != null
            &&
            hit_obj.transform.tag.Equals("Jimen")
            ){
			move(hit_obj.transform.localPosition);
        }
	}

	/// <summary>
	/// Maps the 2D x to x and y to z, keeping the current height.
	/// </summary>
	public void move(Vector2 pos){
		this.move(new Vector3(pos.x, tra.localPosition.y, pos.y));
	}

	/// <summary>
	/// Forcing y to the current height keeps every move on the horizontal plane.
	/// </summary>
	public void move(Vector3 pos){
		move_on = true;
		pos.y = tra.localPosition.y;
		move_pos = pos;
	}


	/// <summary>
	/// One grid step; z is negated, so a positive Dir.y moves toward negative z.
	/// </summary>
	public void move(MyWork.Direction dir){
		Vector3 pos = tra.localPosition;
		pos.x += MyWork.Dir.x(dir);
		pos.z += - MyWork.Dir.y(dir);
		this.move(pos);
	}

	public void moveStop(){
		move_on = false;
	}

	/// <summary>
	/// At move_speed 8, a 4-unit move takes 0.5 seconds; within 0.01 units the position snaps
	/// exactly onto the target.
	/// </summary>
	private void moveLoop(){
		if(!move_on){
			return;
		}

		tra.localPosition = Vector3.MoveTowards(tra.localPosition, move_pos, move_speed*Time.deltaTime);

		if(Vector3.Distance(tra.localPosition, move_pos) < 0.01f){
			move_on = false;
			tra.localPosition = move_pos;
		}
	}

	/// <summary>
	/// Only the player gains levels; enemyID names the defeated enemy and selects the exp reward.
	/// </summary>
	public void lvup(int enemyID){
		if(type == Type.PLAYER){
			int exp = gd.getEnemyExp(enemyID);
			string str = string.Empty;
			if(SaveData.isJapanese()){
				str = "経験値を" + exp + "入手！";
			}else{
				str = "Get " + exp + " exp!";
			}
			Game.SmallTextBar.add(str);
			cdata.addP(Chara.Para.EXP, exp);

			// The loop spends NEXTEXP repeatedly, so one large reward can give several levels; LV
			// is raised only afterwards, so LV + lvCnt is the level just reached and the next
			// requirement comes from that level.
			int lvCnt = 0;
			int bonusNum = 0;
			while(true){
				if(cdata.getP(Chara.Para.EXP) - cdata.getP(Chara.Para.NEXTEXP) >= 0){
					lvCnt++;
					cdata.addP(Chara.Para.EXP, - cdata.getP(Chara.Para.NEXTEXP));
					cdata.setP(Chara.Para.NEXTEXP, GameData.getNextExp(cdata.getP(Chara.Para.LV) + lvCnt));

					//30lvごと、または99lvで
					if((cdata.getP(Chara.Para.LV) + lvCnt) % 30 == 0 || cdata.getP(Chara.Para.LV) + lvCnt == 99){
						bonusNum++;
					}
				}else{
					break;
				}
			}
			if(lvCnt > 0){
				//強化
				int hpUp = w.random(6) + 5;
				hpUp *= lvCnt;
				int mpUp = w.random(3) + 1;
				mpUp *= lvCnt;
				int powerUp = w.random(5) + 3;
				powerUp *= lvCnt;
				int guardUp = w.random(5) + 3;
				guardUp *= lvCnt;

				// Each bonus shortens the attack time by 0.1 seconds, e.g. two bonuses give 0.2.
				float attackTimeDown = 0.1f * bonusNum;

				cdata.addP(Chara.Para.LV, lvCnt);
				cdata.addP(Chara.Para.HPMAX, hpUp);
				cdata.addP(Chara.Para.MPMAX, mpUp);
				cdata.addP(Chara.Para.POWER, powerUp);
				cdata.addP(Chara.Para.GUARD, guardUp);

				cdata.addPF(Chara.ParaF.ATTACKTIME, -attackTimeDown);


				//レベルアップ
				if(SaveData.isJapanese()){
					str = "レベルが" + lvCnt + "上がった！！";
				}else{
					str = "Up " + lvCnt + " level!!";
				}
				Game.SmallTextBar.add(str);
				if(SaveData.isJapanese()){
					str = "Hp+" + hpUp + " Mp+" + mpUp + " 力+" + powerUp + " 守+" + guardUp;
				}else{
					str = "Hp+" + hpUp + " Mp+" + mpUp + " Pow+" + powerUp + " Gua+" + guardUp;
				}

				if(attackTimeDown > 0){
					if(SaveData.isJapanese()){
						str += " 攻撃時間-" + attackTimeDown;
					}else{
						str += " AttackT-" + attackTimeDown;
					}
				}
				if(SaveData.isJapanese()){
					str += " ｱｯﾌﾟ!";
				}else{
					str += " !!";
				}

				Game.SmallTextBar.add(str);

				//エフェクト
				ef_lvup();
			}

			// Runs even when no level was gained, because EXP changed.
			PlayerStatusBar.upShowStatic();
		}
	}

	public void ef_lvup(){
		gd.s.se("sound/se/Game/lvup");
		GameObject e = (GameObject)Instantiate(w.loadR("Prefabs/Etc/Lvup"));
		e.transform.SetParent(tra);
		e.SetActive(true);
	}

	public static void stopAllEnemy(bool b){
		ALLENEMY_STOP_ON = b;
	}

	public static bool isAllEnemyStop(){
		return ALLENEMY_STOP_ON;
	}

	// 敵関係

	private void enemyInit(){
		if(!isType(Type.ENEMY)){
			return;
		}

		// STRONG 4 is the metal rank.
		metal = lib_e.get(enemyID, EnemyDataLib.Para.STRONG) == 4;

		setEnemyPara(enemyID);
		Map.Map.entryEnemy(this);

		if(tra == null){
			tra = transform;
		}

		// The enemy needs a sibling named "Player" under the same parent.
		player = tra.parent.FindChild("Player").gameObject.GetComponent<MapChara>();

		enemyMoveInit();

		// Bosses get an icon 2 units above them.
		enemy_boss = lib_e.get(enemyID, EnemyDataLib.Para.BOSS) == 1;

		if(enemy_boss){
			GameObject o = (GameObject)Instantiate(w.loadR("Prefabs/Battle/BossIcon"));
			o.transform.SetParent(tra);
			o.transform.localScale = Vector3.one;
			o.transform.localPosition = new Vector3(0, 2, 0);
			o.SetActive(true);
		}
	}

	//idから
	private void setEnemyPara(int enemyID){
		cdata.name = lib_e.getS(enemyID, EnemyDataLib.Para.NAME);
		cdata.name_en = lib_e.getS(enemyID, EnemyDataLib.Para.NAME_EN);

		//レベルから基本ステータス
		int hpBase = gd.getBasePara(Chara.Para.HP, lib_e.get(enemyID, EnemyDataLib.Para.LV));
		int powerBase = gd.getBasePara(Chara.Para.POWER, lib_e.get(enemyID, EnemyDataLib.Para.LV));
		int guardBase = gd.getBasePara(Chara.Para.GUARD, lib_e.get(enemyID, EnemyDataLib.Para.LV));

		//AREA装備加算
		int areaEquip = lib_e.get(enemyID, EnemyDataLib.Para.AREA_EQUIP);
		if(areaEquip > 0){
			powerBase += gd.getEquipBasePara(Chara.Para.POWER, areaEquip);
			guardBase += gd.getEquipBasePara(Chara.Para.GUARD, areaEquip);
		}

		//AREA装備(秘密用)ステータス加算
		int areaEquip_secret = lib_e.get(enemyID, EnemyDataLib.Para.AREA_EQUIP_SECRET);
		if(areaEquip_secret > 0){
			powerBase += gd.getSecretEquipBasePara(Chara.Para.POWER,
			                                       lib_e.get(enemyID, EnemyDataLib.Para.AREA),
											   	   areaEquip_secret
											   	   );
			guardBase += gd.getSecretEquipBasePara(Chara.Para.GUARD,
			                                       lib_e.get(enemyID, EnemyDataLib.Para.AREA),
											   	   areaEquip_secret
											       );
		}

		//Strongから % 掛け算用変数取得
		int strongLv = lib_e.get(enemyID, EnemyDataLib.Para.STRONG);
		// Both tables are indexed by STRONG, so values outside 0 to 5 throw
		// IndexOutOfRangeException; higher ranks multiply HP more and divide the power term less.
		int[] hp_table = {1, 3, 5, 8, 3, 20};
		int[] power_down_table = {15, 10, 7, 5, 10, 5};
		int hpPA = hp_table[strongLv];
		int powerDown = power_down_table[strongLv];

		//詳細設定
		hpPA += lib_e.get(enemyID, EnemyDataLib.Para.HP);
		// The HP multiplier never drops below 1.
		if(hpPA < 1){
			hpPA = 1;
		}
		powerDown -= lib_e.get(enemyID, EnemyDataLib.Para.POWER);
		// The divisor never drops below 3, capping the HP-based power term at a third of hpBase.
		if(powerDown < 3){
			powerDown = 3;
		}
		// Half the base guard plus a tenth of it per GUARD step, in integer division; a negative
		// total becomes 0.
		int guardPlus = (guardBase/2) + (guardBase/10) * lib_e.get(enemyID, EnemyDataLib.Para.GUARD);
		if(guardPlus < 0){
			guardPlus = 0;
		}

		//計算
		int hpMax = ((powerBase-guardPlus)) * hpPA;
		if(hpMax < 0){
			// powerBase+(guardPlus-powerBase) equals guardPlus, so when guard exceeds power, HP
			// becomes guardPlus*hpPA (power 10, guard 20, hpPA 1 gives 20).
			hpMax = ((powerBase+(guardPlus-powerBase))) * hpPA;
		}
		if(metal){
			hpMax = 3;
		}
		int power = hpBase/powerDown + guardBase;
		cdata.setP(Chara.Para.HPMAX, hpMax);
		cdata.recoverHp(100, type);
		cdata.setP(Chara.Para.POWER, power);
		cdata.setP(Chara.Para.GUARD, guardPlus);

		// Example: ATTACK_TIME 2 gives (0.8-0.2)*2 = 1.2 seconds; ATTACK_TIME 6 gives 0.4, which
		// is raised to the 0.5 floor.
		float attackTime = 0.8f - 0.1f * lib_e.get(enemyID, EnemyDataLib.Para.ATTACK_TIME);
		attackTime *= 2;
		if(attackTime < 0.5f){
			attackTime = 0.5f;
		}
		cdata.setPF(Chara.ParaF.ATTACKTIME, attackTime);

		// Example: TRACK_RANGE 2 makes look_range 5 + 1 = 6.
		look_range += 0.5f * lib_e.get(enemyID, EnemyDataLib.Para.TRACK_RANGE);
		attack_range += 0.5f * lib_e.get(enemyID, EnemyDataLib.Para.ATTACK_RANGE);
	}

	public void setEnemyStatusBar(EnemyStatusBar bar){
		enemyStatusBar = bar;
	}

	public bool isSetEnemyStatusBar(){
		if(enemyStatusBar == null){
			return false;
		}
		return true;
	}

	//ボス
	private void bossSceneChange(EnemyBossScene scene){
		enemy_boss_s = scene;
		switch(enemy_boss_s){
		case EnemyBossScene.WAIT: bossWaitInit(); break;
		case EnemyBossScene.ACTION: bossActionInit(); break;
		case EnemyBossScene.STOP: bossStopInit(); break;
		default: break;
		}
	}

	private void bossLoop(){
		if(!enemy_boss){
			return;
		}

		switch(enemy_boss_s){
		case EnemyBossScene.WAIT: bossWaitLoop(); break;
		case EnemyBossScene.ACTION: bossActionLoop(); break;
		case EnemyBossScene.STOP: bossStopLoop(); break;
		default: break;
		}
	}

	private void bossWaitInit(){

	}

	private void bossWaitLoop(){
		bossWaitPlayerCheck();
	}

	//プレイヤー探索
	private void bossWaitPlayerCheck(){
		if(player == null){
			return;
		}

		bossWaitPlayerCheck_skip += Time.deltaTime;
		if(bossWaitPlayerCheck_skip < 1.0f){
			return;
		}
		bossWaitPlayerCheck_skip = 0;

		if(Vector3.Distance(tra.position, player.tra.position) > enemy_boss_range){
			return;
		}
		bossSceneChange(EnemyBossScene.ACTION);

		boss_bgm_wait = 3;
		gd.s.bgmStop();
		gd.s.se("sound/se/Game/warning");
	}

	private void bossActionInit(){
		bossAction_playerNoRange_c = 0;
	}

	private void bossActionLoop(){
		if(ALLENEMY_STOP_ON && isType(Type.ENEMY)){
			return;
		}

		if(player == null){
			return;
		}

		bossAction_playerNoRange();
		// When the countdown ends, enemy 104 gets the "lastboss" track and other bosses the "boss"
		// track.
		if(boss_bgm_wait > 0){
			boss_bgm_wait -= Time.deltaTime;
			if(boss_bgm_wait <= 0){
				if(enemyID == 104){
					gd.s.bgm("sound/bgm/Game/lastboss");
				}else{
					gd.s.bgm("sound/bgm/Game/boss");
				}
			}
		}

		lastbossLoop();

	}

	/// <summary>
	/// The counter resets whenever the player comes back in range; 5 continuous seconds outside
	/// sends the boss to STOP.
	/// </summary>
	private void bossAction_playerNoRange(){
		if(player == null){
			return;
		}
		if(Vector3.Distance(tra.position, player.tra.position) <= enemy_boss_range){
			bossAction_playerNoRange_c = 0;
			return;
		}
		bossAction_playerNoRange_c += Time.deltaTime;
		if(bossAction_playerNoRange_c < bossAction_playerNoRange_time){
			return;
		}
		bossSceneChange(EnemyBossScene.STOP);
	}

	/// <summary>
	/// Only enemy 104 summons reinforcements.
	/// </summary>
	private void lastbossLoop(){
		if(enemyID != 104){
			return;
		}

		lastbossAppearZako();
	}

	private void lastbossAppearZako(){
		lastbossAppearZako_time_c -= Time.deltaTime;
		if(lastbossAppearZako_time_c > 0){
			return;
		}

		// Next wave in w.random(10)+4 seconds.
		lastbossAppearZako_time_c = w.random(10) + 4;


		//出現位置
		int[,] part_pos = {
			{15, 5}, {15, 7},

			{17, 5}, {17, 7},

			{16, 3}, {16, 9},

			{13, 4}, {13, 8},

			{18, 2}, {18, 10},

			{19, 4}, {19, 8},
		};

		//出現数
		int appear = w.random(3) + 1;

		// A failed appearEnemy just picks another pair; the 100-try cap keeps the loop finite when
		// no spot succeeds.
		int deadloopCnt = 100;

		while(appear > 0 && deadloopCnt > 0){
			deadloopCnt--;
			int rand = w.random(part_pos.GetLength(0));
			if(map.appearEnemy(part_pos[rand,0], part_pos[rand,1])){
				appear--;
			}

		}
	}

	/// <summary>
	/// Restores the map music, puts the boss back at basePos, ends any walk and returns to WAIT.
	/// </summary>
	private void bossStopInit(){
		returnBgmFromBoss();
		tra.localPosition = basePos;
		enemyMove_walk_time = 0;
		bossSceneChange(EnemyBossScene.WAIT);
	}

	private void bossStopLoop(){

	}

	private void returnBgmFromBoss(){
		// The track name comes from the map-name table for the current map ID.
		gd.s.bgm("sound/bgm/Game/" + gd.lib_mapn.getS(Map.Map.mapID, MapNameDataLib.Para.BGM));
	}

	//通常敵
	//     ↓
	private void enemyMoveInit(){
		if(!isType(Type.ENEMY)){
			return;
		}

		enemyMove_basePos = tra.localPosition;
	}

	private void enemyMove(){
		//all停止中はそのまま
		if(ALLENEMY_STOP_ON && isType(Type.ENEMY)){
			return;
		}

		if(!isType(Type.ENEMY)){
			return;
		}

		//攻撃中抜け
		if(attack_now){
			return;
		}

		// 挙動決定
		this.enemyMove_wait_time -= Time.deltaTime;
		if(this.enemyMove_wait_time <= 0 && this.enemyMove_walk_time <= 0){
			if(enemy_boss){
				// Bosses move only in ACTION.
				if(this.enemy_boss_s != EnemyBossScene.ACTION){
					return;
				}

				Vector3 find = enemyFindPlayer(look_range);

				// w.kakuritu gets TRACK×20 (TRACK 3 gives 60); when it fails the enemy wanders
				// instead of chasing.
				if(!w.kakuritu(lib_e.get(this.enemyID, EnemyDataLib.Para.TRACK)*20)){
					find = Vector3.zero;
				}

				// A chase point farther than enemy_boss_range from home is skipped; both timers
				// stay at or below zero, so the choice is retried next frame.
				if(find != Vector3.zero && Vector3.Distance(this.basePosLocal, find) > enemy_boss_range){
					return;
				}

				if(find != Vector3.zero){
					this.enemyMove_movePos = find;
				}else{
					this.enemyMove_movePos = enemyMoveCalkMovePos(this.enemyMove_basePos, this.enemyMove_range);
					this.enemyMove_movePos.y = tra.localPosition.y;
				}
				// Walk time is w.random(300)/100, i.e. hundredths of a second.
				this.enemyMove_walk_time = w.random(300)/100.0f;

			}else{
				// Because walk time is set before the leash check, an out-of-range chase still
				// starts a walk, toward whatever target was chosen last.
				this.enemyMove_walk_time = w.random(300)/100.0f;
				Vector3 find =enemyFindPlayer(look_range);
				//見つけれるかどうか確率
				if(!w.kakuritu(lib_e.get(this.enemyID, EnemyDataLib.Para.TRACK)*20)){
					find = Vector3.zero;
				}

				if(find != Vector3.zero && Vector3.Distance(this.basePosLocal, find) > look_range){
					return;
				}
				if(find != Vector3.zero){
					this.enemyMove_movePos = find;
				}else{
					this.enemyMove_movePos = enemyMoveCalkMovePos(this.enemyMove_basePos, this.enemyMove_range);
					this.enemyMove_movePos.y = tra.localPosition.y;
				}
			}
		}

		if(enemyMove_wait_time > 0){
			return;
		}

		if(enemyMove_walk_time <= 0){
			return;
		}

		// 行動
		this.enemyMove_walk_time -= Time.deltaTime;

		// The direction is normalised, so the enemy moves at enemyMove_speed (5 units per second)
		// whatever the distance to the target.
		charaC.Move((this.enemyMove_movePos - tra.localPosition).normalized
		            * enemyMove_speed
		            * Time.deltaTime);

		if(enemyMove_walk_time <= 0){
			// The end of a walk starts a new wait of the same random length.
			this.enemyMove_wait_time = w.random(300)/100.0f;
		}
	}

	/// <summary>
	/// Picks a random point within range of pos on the x-z plane, keeping pos.y.
	/// </summary>
	private Vector3 enemyMoveCalkMovePos(Vector3 pos, float range){
		Vector2 v1 = new Vector2(pos.x, pos.z);
		Vector2 v2 =  UnityEngine.Random.insideUnitCircle * range + v1;
		return new Vector3(v2.x, pos.y, v2.y);
	}

	private void OnCollisionEnter(Collision col){
		//キャラに当たったら戻る
		if(col.gameObject.tag.Equals("Chara")){
			// This cancels a move() walk; enemy AI movement through charaC is not affected.
			this.moveStop();
		}
	}

	//指定範囲でPlayerを見つけたら返す
	private Vector3 enemyFindPlayer(float look_range){
		if(this.player == null){
			return Vector3.zero;
		}

		Vector3 p1 = player.transform.localPosition;
		Vector3 e = tra.localPosition;
		if(p1.x < e.x-look_range ||
		   p1.x > e.x+look_range ||
		   p1.z < e.z-look_range ||
		   p1.z > e.z+look_range){
			return Vector3.zero;
		}
		return calcPosAttackRange(tra.localPosition, player.tra.localPosition, this.attack_range);
	}

	/// <summary>
	/// Returns a point on the line to the target, half the range short of it. Example: distance 5,
	/// range 1.5 moves 4.25 units, stopping 0.75 away; within half the range, set_dis is 0 and
	/// mypos itself is returned.
	/// </summary>
	public static Vector3 calcPosAttackRange(Vector3 mypos, Vector3 targetpos, float range){
		targetpos.y = mypos.y;
		float dis = Vector3.Distance(mypos, targetpos);

		float set_dis = dis - range/2.0f;
		//攻撃範囲がプレイヤーを超えていたらそのままプレイヤーの位置に向かう
		if(set_dis < 0){
			set_dis = 0;
		}

		return Vector3.MoveTowards(mypos, targetpos, set_dis);
	}

	//攻撃関係
	private void enemyAttack(){
		if(ALLENEMY_STOP_ON && isType(Type.ENEMY)){
			return;
		}

		//player引数ならいらない
		if(player == null){
			return;
		}

		if(!isType(Type.ENEMY)){
			return;
		}

		if(attack_now){
			return;
		}

		//攻撃時間
		attack_c += Time.deltaTime;
		if(attack_c < attack_time){
			return;
		}
		attack_c = 0;

		//攻撃範囲にいるかどうか
		if(!isTargetRangeOK(player.tra.localPosition, attack_range+0.5f)){
			return;
		}

		//ガードゲージ表示
		if(Battle.Battle.startGuardGauge(attack_time, this)){
			attack_now = true;
			attack_now_c = attack_time;

			//エフェクト

			gd.s.se("sound/se/Game/enemyAttackIcon");
			GameObject e = (GameObject)Instantiate(w.loadR("Prefabs/Battle/Balloon_battle"));
			e.transform.SetParent(tra);
			e.SetActive(true);

			Battle.Battle.addNewEnemyStatusBar(this);
		}
	}


	private void enemyAttackLoop(){
		if(ALLENEMY_STOP_ON && isType(Type.ENEMY)){
			return;
		}

		if(!attack_now){
			return;
		}

		attack_now_c -= Time.deltaTime;
		if(attack_now_c > 0){
			return;
		}

		// The lunge plays before the range check, so a miss still lunges.
		anime_frontStep(player.transform.position);

		//攻撃できる範囲にいるか

		if(!isTargetRangeOK(player.tra.localPosition, attack_range+0.5f)){
			attack_now = false;
			return;
		}

		particle_attack(player.transform.position);

		//攻撃処理

		gd.s.se("sound/se/Game/attack");
		// The guard cut is applied to this hit, then cleared so later attacks hit in full.
		player.damage(this, player, calcDamage(this, player, guard_downPer));
		guard_downPer = 0;
		attack_now = false;
	}

	/// <summary>
	/// Ends the windup on the next frame; damageDownPer 30 turns 50 damage into 35.
	/// </summary>
	public void enemyAttackQuick(float damageDownPer){
		attack_now_c = 0;
		guard_downPer = damageDownPer;
	}

	//targetの位置が範囲内かどうか
	private bool isTargetRangeOK(Vector3 targetLocalPos, float range){
		Vector3 t = targetLocalPos;
		Vector3 m = tra.localPosition;
		if(Vector3.Distance(t, m) <= range){
			return true;
		}else{
			return false;
		}
	}

	//enemyを消す処理
	private void enemyDel(){
		// The defeat effect is placed at the world position, then the enemy leaves the map's
		// registry before being destroyed.
		w.loadInstantiate("Prefabs/Battle/Ef/Etc/Gekiha", null, tra.position);

		Map.Map.removeEnemy(this);
		Destroy(gameObject);

	}

	public void npcDel(){
		Destroy(gameObject);
	}

	//消えるときなど
	private void autoDel(){
		if(type == Type.PLAYER || type == Type.CAMERA){
			return;
		}

		autoDel_skip += Time.deltaTime;
		if(autoDel_skip < 1.0f){
			return;
		}
		autoDel_skip = 0;

		//tipPosXYが初期値は処理をしない（起動時即おとすかもしれないので）
		if(cdata.tipPosX == 0 && cdata.tipPosY == 0){
			return;
		}

		if(!Map.Map.isMapTipAri(cdata.tipPosX, cdata.tipPosY)){
			if(type == Type.ENEMY){
				enemyDel();
			}else if(type == Type.NPC){
				npcDel();
			}
		}
	}

	//ダメージ処理など
	public int calcDamage(MapChara attackChara, MapChara target){
		return calcDamage(attackChara, target, 0);
	}

	public int calcDamage(MapChara attackChara, MapChara target, float damageDownPer){
		int attackPower = attackChara.cdata.getPower(attackChara.type);

		if(attackChara.type == Type.PLAYER){
			// Player power is scaled by gd.getAttackUpPer and kept at least 1.
			attackPower = (int)(attackPower * gd.getAttackUpPer());
			if(attackPower < 1){
				attackPower = 1;
			}
		}

		int damage = 0;

		//つよい武器　ATKチェック
		bool weakWepon = false;
		if(attackChara.type == Type.PLAYER){
			weakWepon = this.isWeakWeponAttack(attackChara, target);
		}

		//弱点属性　ATKチェック
		if(this.isWeakElementAttack(attackChara, target, false)){
			attackPower *= 3;
		}

		//耐性属性
		if(this.isGuardElementAttack(attackChara, target, false)){
			attackPower /= 2;
		}

		//通常
		if(!weakWepon){
			damage = attackPower - target.cdata.getGuard(target.type);
		}else{
			//つよい武器のダメージ
			damage = (attackPower + gd.getEquipBasePara(Chara.Para.POWER,
			                                            lib_e.get(target.enemyID, EnemyDataLib.Para.AREA_EQUIP)))*5;
		}

		//ガード力下げ
		if(damageDownPer > 0){
			// Percent cut truncated to int, e.g. 40 on 50 damage gives 30.
			damage = (int)(damage * (100-damageDownPer)/100);
		}


		//最低保障
		if(damage < 0){
			// Negative damage becomes 1 or 0 by a kakuritu(40) roll; exactly 0 stays 0.
			damage = w.kakuritu(40)?1:0;
		}
		//メタル
		if(target.metal){
			// Metal targets override every result above with 1 or 0 by a kakuritu(50) roll.
			damage = w.kakuritu(50)?1:0;
		}

		//ラスボス
		if(attackChara.enemyID == 104){
			// With shield 251 equipped, enemy 104 ignores the damage above and uses a fixed value
			// built from level-30 HP, guard at max(30, player level) and a secret equipment term.
			// The cut scales it: 0 gives ×3, 5 gives ×2, 10 gives ×1, 60 gives ×0.5.
			if(gd.sd.playerData.getEquipItem(Game.Item.Type.EQUIP_SHIELD).id == 251){
				int maxBase = 30;
				int ovLv = player.cdata.getP(Chara.Para.LV);
				if(ovLv > maxBase){
					maxBase = ovLv;
				}

				int lastBossGuard = gd.getBasePara(Chara.Para.HP, 30)/4
					+ (gd.getBasePara(Chara.Para.GUARD, maxBase)
				    + gd.getSecretEquipBasePara(Chara.Para.GUARD, 5, 2));

				if(damageDownPer < 10){
					lastBossGuard = (int)(lastBossGuard * (0.2f*(10-damageDownPer)+1));
				}else{
					lastBossGuard -= (int)(lastBossGuard * (0.01f*(damageDownPer-10)));
				}
				return lastBossGuard;
			}
			// Without that shield, enemy 104's damage is returned here, skipping the block below.
			return damage;
		}

		//ラスボス回避ネックレス
		if(target.enemyID == 104){
			// With weapon 153 equipped, hits on enemy 104 are capped at a thirtieth of its max HP,
			// then scaled by combo. Example with a cap of 100: combo 0 gives 10, combo 2 gives 16,
			// combo 3 gives 100, combo 5 gives 400.
			if(gd.sd.playerData.getEquipItem(Game.Item.Type.EQUIP_WEPON).id == 153){
				//ダメを小さく
				int small = target.cdata.getHpMax(Type.ENEMY) / 30;
				if(damage < small){
					small = damage;
				}
				//コンボ補正
				if(gd.getComboNum() < 3){
					small /= (5-gd.getComboNum())*2;
				}else{
					small = (int)(small+small*1.5f*(gd.getComboNum()-3));
				}
				return small;
			}
		}

		return damage;
	}

	//魔法ダメージ計算
	public int calcMagicDamage(MapChara attackChara, MapChara target){
		return calcMagicDamage(attackChara, target, 0);
	}

	/// <summary>
	/// Power is multiplied by the DAMAGE of the magic linked to the equipped magic item; weakness
	/// ×3 or resistance ÷2 then applies, and there is no weapon bonus, damage cut or boss handling.
	/// </summary>
	public int calcMagicDamage(MapChara attackChara, MapChara target, float damageDownPer){
		//攻撃側
		int attackPower = attackChara.cdata.getPower(attackChara.type);
		int damage = 0;

		Item item = gd.sd.playerData.getEquipItem(Item.Type.EQUIP_MAGIC);
		int id = gd.lib_i.get(item.id, ItemDataLib.Para.MAGIC);
		attackPower *=  gd.lib_m.get(id, MagicDataLib.Para.DAMAGE);


		//魔法属性
		ItemDataLib.Element element = ItemDataLib.Element.NONE;
		if(item != null){
			element = (ItemDataLib.Element)gd.lib_m.get(id, MagicDataLib.Para.ELEMENT);
		}

		//ガードキャラ側

		//属性情報
		ItemDataLib.Element targetG_element = target.getGuardElement();

		DamageType v = ItemDataLib.checkWeakElement(element, targetG_element);
		if(v == DamageType.BIG){
			attackPower *= 3;
		}else if(v == DamageType.SMALL){
			attackPower /= 2;
		}

		damage = attackPower - target.cdata.getGuard(target.type);


		//最低保障
		if(damage < 0){
			// Same floor and metal rules as physical damage.
			damage = w.kakuritu(40)?1:0;
		}

		//メタル
		if(target.metal){
			damage = w.kakuritu(50)?1:0;
		}
		return damage;
	}

	//挙動処理
	private void anime_walk_loop(){
		if(sprites_img == null){
			return;
		}

		anime_walk_c += Time.deltaTime;

		// Advances one walk frame every 0.2 seconds and wraps at the end of animeT.
		if(anime_walk_c >= anime_walk_time){
			anime_walk_c = 0;
			this.anime_walk_index++;
			if(this.anime_walk_index >= this.animeT.Length){
				this.anime_walk_index = 0;
			}
			this.setSprite(this.animeT[this.anime_walk_index]);
		}
	}

	private void anime_blink_loop(){
		if(!this.anime_blink_on){
			return;
		}

		anime_blink_c += Time.deltaTime;
		// Visibility flips once per frame, so the number of flickers depends on frame rate (about
		// 12 at 60 fps over 0.2 seconds); the end always leaves the sprite visible.
		spriteRenderer.enabled = !spriteRenderer.enabled;

		if(this.anime_blink_c >= this.anime_blink_time){
			this.anime_walk_c = 0;
			spriteRenderer.enabled = true;

			this.anime_blink_on = false;
		}
	}

	/// <summary>
	/// Calling again while blinking restarts the timer.
	/// </summary>
	public void blink(){
		this.anime_blink_on = true;
		this.anime_blink_c = 0;
	}

	private void anime_jump_loop(){
		if(!this.anime_jump_on){
			return;
		}

		Vector3 v = spriteRenderer.transform.position;
		// Sets the sprite's world height; the object itself stays put.
		v.y = this.basePosYChara + anime_jump_table[this.anime_jump_tabel_index]/3;
		spriteRenderer.transform.position = v;
		this.anime_jump_table_c += Time.deltaTime;

		if(this.anime_jump_table_c >= 0.025f){
			anime_jump_table_c = 0;
			anime_jump_tabel_index++;
			// After the last entry the height returns exactly to basePosYChara.
			if(this.anime_jump_tabel_index >= this.anime_jump_table.Length){
				this.anime_jump_on = false;
				v.y = this.basePosYChara;
				spriteRenderer.transform.position = v;
			}
		}
	}

	public void jump(){
		this.anime_jump_on = true;
		this.anime_jump_tabel_index = 0;
		this.anime_jump_table_c = 0;

		gd.s.se("sound/se/Game/jump");
	}

	/// <summary>
	/// Sprite 1000 replaces the sheet, then the whole object bounces.
	/// </summary>
	public void dead(){
		loadSprite(1000);
		bound();
	}

	public void bound(){
		anime_bound_on = true;
		anime_bound_c = 0;
		// The base is captured when the bounce starts, and the whole object moves, unlike the
		// jump, which moves only the sprite.
		anime_bound_basePos = gameObject.transform.position;
		anime_bound_index = 0;
	}

	private void anime_bound_loop(){
		if(!anime_bound_on){
			return;
		}

		anime_bound_c += Time.deltaTime;
		Vector3 v = anime_bound_basePos;
		v.y += anime_bound_table[anime_bound_index]*anime_bound_height;
		gameObject.transform.position = v;

		if(anime_bound_c >= anime_bound_time){
			anime_bound_c = 0;
			anime_bound_index++;

			if(anime_bound_index >= anime_bound_table.Length){
				gameObject.transform.position = anime_bound_basePos;
				anime_bound_on = false;
			}
		}
	}

	/// <summary>
	/// Resets the sprite to its base local position, then aims 0.5 units toward the target at the
	/// sprite's own height.
	/// </summary>
	public void anime_frontStep(Vector3 targetPos){
		anime_frontStep_on = true;
		anime_frontStep_s = 0;
		anime_frontStep_my = spriteRenderer.transform;
		anime_frontStep_my.localPosition = new Vector3(0, baseLocalPosYChara, 0);
		targetPos.y = anime_frontStep_my.position.y;
		anime_frontStep_pos = Vector3.MoveTowards(anime_frontStep_my.position, targetPos, 0.5f);
		anime_frontStep_basePos = new Vector3(0, baseLocalPosYChara, 0);
	}

	private void anime_frontStepLoop(){
		if(!anime_frontStep_on){
			return;
		}

		if(anime_frontStep_s == 0){
			// At 5 units per second, the 0.5-unit lunge and the return each take about 0.1
			// seconds.
			anime_frontStep_my.position = Vector3.MoveTowards(anime_frontStep_my.position, anime_frontStep_pos, Time.deltaTime*5.0f);
			if(Vector3.Distance(anime_frontStep_my.position, anime_frontStep_pos) < 0.02f){
				anime_frontStep_s++;
			}
		}else if(anime_frontStep_s == 1){
			anime_frontStep_my.localPosition = Vector3.MoveTowards(anime_frontStep_my.localPosition, anime_frontStep_basePos, Time.deltaTime*5.0f);
			if(Vector3.Distance(anime_frontStep_my.localPosition, anime_frontStep_basePos) < 0.02f){
				anime_frontStep_my.localPosition = anime_frontStep_basePos;
				anime_frontStep_on = false;
			}
		}
	}

	public void particle_attack(Vector3 targetPos){
		GameObject p = (GameObject)Instantiate(w.loadR("Particles/Attack"));
		p.transform.localScale = Vector3.one;
		p.transform.position = targetPos;
		p.SetActive(true);
	}

	public void efPointDamage(Vector3 targetPos, int point){
		ef_point(targetPos, Point.Type.DAMAGE, point);
	}

	public void efPointDamageBig(Vector3 targetPos, int point){
		ef_point(targetPos, Point.Type.DAMAGE_BIG, point);
	}

	public void efPointDamageSmall(Vector3 targetPos, int point){
		ef_point(targetPos, Point.Type.DAMAGE_SMALL, point);
	}

	public void efPointRecover(Vector3 targetPos, int point){
		ef_point(targetPos, Point.Type.RECOVER, point);
	}

	public void ef_point(Vector3 targetPos, Point.Type type, int point){
		GameObject p = (GameObject)Instantiate(w.loadR("Prefabs/Battle/Point"));
		// The number pops up 0.3 units above the target.
		targetPos.y += 0.3f;
		p.transform.position = targetPos;
		Point pp = p.GetComponent<Point>();
		pp.init(point, type);
		p.SetActive(true);
	}

	public void efGuardIcon(){
		GameObject p = (GameObject)Instantiate(w.loadR("Prefabs/Battle/GuardIcon"));
		p.transform.SetParent(tra);
		p.SetActive(true);
	}

	public void efTargetIcon(){
		GameObject p = (GameObject)Instantiate(w.loadR("Prefabs/Battle/TargetIcon"));
		p.transform.SetParent(tra);
		p.SetActive(true);
	}

	//--------------
	//攻撃座標情報が取れないので攻撃と被りダメージ処理
	//---------------
	public void damage(MapChara attacker, MapChara target, int point){
		damage(attacker, target, point, false);
	}

	public void damage(MapChara attacker, MapChara target, int point, bool magic){
		target.cdata.damage(point);
		blink();


		//ダメージ画像表示処理
			DamageType damageType = this.checkDamageType(attacker, target, magic);
			if(damageType == DamageType.NORMAL){
				efPointDamage(target.tra.position, point);
			}else if(damageType == DamageType.BIG){
				efPointDamageBig(target.tra.position, point);
			}else{
				efPointDamageSmall(target.tra.position, point);
			}



		//ステータスバー表示
		if(type == Type.PLAYER){
			// The bar shakes only for positive damage but is refreshed either way.
			if(point > 0){
				playerStatusBar.shake();
			}
			playerStatusBar.upShow();

			//負けたとき処理もここ
			if(cdata.isDead()){
				// A resurrection item is used once, heals by its RECOVER_HP and RECOVER_MP values,
				// and returns before the game-over path.
				Item resItem = gd.sd.playerData.getResurrectionItem();
				if(resItem != null){
					gd.sd.playerData.useItem(resItem.id, 1);
					if(SaveData.isJapanese()){
						Game.SmallTextBar.add(cdata.getName() + "は" + resItem.getName() + "を使った！");
					}else{
						Game.SmallTextBar.add(cdata.getName() + " used " + resItem.getName() + "!");
					}

					//復活エフェクト
					w.loadInstantiate("Prefabs/Battle/Ef/Etc/Resurrection", null, tra.position);
					gd.s.se("sound/se/Game/resurrection");

					recoverHp(gd.lib_i.get(resItem.id, ItemDataLib.Para.RECOVER_HP));
					recoverMp(gd.lib_i.get(resItem.id, ItemDataLib.Para.RECOVER_MP));

					return;
				}

				gd.s.se("sound/se/Game/dead");
				w.loadInstantiate("Prefabs/Battle/Ef/Etc/Gekiha", null, tra.position);

				GameCtr.changeScene(GameCtr.Scene.OVER);
				Destroy(gameObject);
			}
		}
		
		if(type == Type.ENEMY){
			if(enemyStatusBar != null){
				if(point > 0){
					enemyStatusBar.shake();
				}
				enemyStatusBar.upShow();
			}

			//負けたとき
			if(cdata.isDead()){
				// Enemy death: gold, an item drop when ITEM is above 0 and the ITEM_PER roll
				// passes, messages and sounds.
				int gold = gd.getEnemyGold(enemyID);
				gd.addGold(gold);

				Game.Item item = null;
				int tmpID = lib_e.get(enemyID, EnemyDataLib.Para.ITEM);
				if(tmpID > 0 &&
				   w.kakuritu(lib_e.get(enemyID, EnemyDataLib.Para.ITEM_PER))){
					item = new Game.Item(gd.lib_i, tmpID);
					gd.sd.playerData.addItem(item, 1);
				}

				if(SaveData.isJapanese()){
					Game.SmallTextBar.add(cdata.getName() + "を倒した！！");
					if(item != null){
						Game.SmallTextBar.add("" + item.getName() + "を入手！");
					}
					Game.SmallTextBar.add("" + gold + "ゴールド入手！");
				}else{
					Game.SmallTextBar.add("Killed " + cdata.getName() + "!");
					if(item != null){
						Game.SmallTextBar.add("Get " + item.getName() + "!");
					}
					Game.SmallTextBar.add("Get " + gold + "gold!");
				}

				gd.s.se("sound/se/Game/dead");
				if(item != null){
					gd.s.se("sound/se/Game/Event/itemGet");
				}


				if(enemy_boss){
					// The defeat is recorded at the square of the spawn position basePosLocal, not
					// where the enemy fell; a boss also restores the map music.
					Vector2 masu = Map.Chara.calcMasuFromPos(basePosLocal);
					gd.setBossDead(Map.Map.mapID, (int)masu.x, (int)masu.y);
					returnBgmFromBoss();
				}else{
					Vector2 masu = Map.Chara.calcMasuFromPos(basePosLocal);
					gd.setZakoDead(Map.Map.mapID, (int)masu.x, (int)masu.y);
				}
				enemyDel();
				// Experience is given to the player after the enemy is removed.
				player.lvup(enemyID);
			}
		}
	}

	/// <summary>
	/// Also returned by ItemDataLib.checkWeakElement, so one enum covers popups and element checks.
	/// </summary>
	public enum DamageType{
		NORMAL,
		BIG,
		SMALL
	};
	
	private DamageType checkDamageType(MapChara attacker, MapChara guarder){
		return this.checkDamageType(attacker, guarder, false);
	}
	
	/// <summary>
	/// Priority: a weakness weapon (not for magic), then a weak element, then a resisted element,
	/// otherwise NORMAL.
	/// </summary>
	private DamageType checkDamageType(MapChara attacker, MapChara guarder, bool magic){
		if(!magic && this.isWeakWeponAttack(attacker, guarder)){
			return DamageType.BIG;
		}
		
		if(this.isWeakElementAttack(attacker, guarder, magic)){
			return DamageType.BIG;
		}
		
		if(this.isGuardElementAttack(attacker, guarder, magic)){
			return DamageType.SMALL;
		}

		return DamageType.NORMAL;
	}




	//ダメージ処理系
	private bool isWeakWeponAttack(MapChara attacker, MapChara guarder){
		// Only player-on-enemy hits count; true when the equipped weapon's id equals the enemy's
		// WEAK_WEPON value.
		if(guarder.type != Type.ENEMY || attacker.type != Type.PLAYER){
			return false;
		}
		
		int weak_id = lib_e.get(guarder.enemyID, EnemyDataLib.Para.WEAK_WEPON);
		Item item = gd.sd.playerData.getEquipItem(Item.Type.EQUIP_WEPON);
		if(item == null){
			return false;
		}
		
		if(weak_id == item.id){
			return true;
		}else{
			return false;
		}
	}

	private bool isWeakElementAttack(MapChara attacker, MapChara guarder, bool magic){
		return ItemDataLib.isWeakElement(attacker.getAttackElement(magic), guarder.getGuardElement());
	}
	
	private bool isGuardElementAttack(MapChara attacker, MapChara guarder, bool magic){
		return ItemDataLib.checkWeakElement(attacker.getAttackElement(magic), guarder.getGuardElement())
				== DamageType.SMALL;
	}
	
	public ItemDataLib.Element getAttackElement(bool magic){
		// The player's element comes from the equipped magic's element or the equipped weapon,
		// NONE if nothing is equipped; enemies use their table value whatever the magic flag.
		if(type == MapChara.Type.PLAYER){
			Item equip = null;
			if(magic){
				equip = gd.sd.playerData.getEquipItem(Item.Type.EQUIP_MAGIC);
				if(equip != null){
					return (ItemDataLib.Element)gd.lib_m.get(gd.lib_i.get(equip.id, ItemDataLib.Para.MAGIC), MagicDataLib.Para.ELEMENT);
				}
			}else{
				equip = gd.sd.playerData.getEquipItem(Item.Type.EQUIP_WEPON);
				if(equip != null){
					return gd.lib_i.getAttackElement(equip.id);
				}
			}
			return ItemDataLib.Element.NONE;
		}else{
			return lib_e.getAttackElement(enemyID);
		}
	}
	
	public ItemDataLib.Element getGuardElement(){
		// The player's guard element comes from the equipped shield, NONE without one; enemies use
		// their table value.
		if(type == MapChara.Type.PLAYER){
			Item equip = gd.sd.playerData.getEquipItem(Item.Type.EQUIP_SHIELD);
			if(equip != null){
				return gd.lib_i.getGuardElement(equip.id);
			}else{
				return ItemDataLib.Element.NONE;
			}
		}else{
			return lib_e.getGuardElement(enemyID);
		}
	}

	/// <summary>
	/// HP and MP recovery also refresh the player's status bar.
	/// </summary>
	public void recoverHp(int per){
		cdata.recoverHp(per, type);
		if(type == Type.PLAYER){
			PlayerStatusBar.upShowStatic();
		}
	}

	public void recoverMp(int per){
		cdata.recoverMp(per, type);
		if(type == Type.PLAYER){
			PlayerStatusBar.upShowStatic();
		}
	}

	public void recoverMpPoint(int x){
		cdata.recoverMpPoint(x, type);
		if(type == Type.PLAYER){
			PlayerStatusBar.upShowStatic();
		}
	}

	public void changeShow(bool show){
		spriteRenderer.gameObject.SetActive(show);
		// Needs a BoxCollider; hiding also turns off its collisions.
		gameObject.GetComponent<BoxCollider>().enabled = show;
	}

	public void changeImg(int imgID){
		loadSprite(imgID);
		this.setSprite(0);
		
		// Sprite IDs from 1000 to 19999 halve the sprite scale and double the child "spriteSet1_5"
		// so that child keeps its size; the flag makes this happen once per object.
		if(imgID >= 1000 && imgID < 20000){
			if(!changeImg_scaleChangeOK){
				changeImg_scaleChangeOK = true;
				spriteRenderer.transform.localScale /= 2;
				spriteRenderer.transform.FindChild("spriteSet1_5").localScale *= 2;
			}
		}
	}

	private bool changeImg_scaleChangeOK;
}
