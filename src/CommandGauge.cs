/*
 * Fills a UI bar over a set time and rates where it was stopped, so a timed attack or guard can be
 * judged. A caller begins a run with gaugeStart, Update widens the bar each frame until it is
 * full, and gaugeStop freezes it and shows a rating text and sound based on successPer, which
 * scores how close the fill is to the middle. gaugeOff resets and hides everything, and the button
 * is made clickable only while a run is on. A static flag shared by every gauge refreshes the
 * attack bonus and combo texts from GameData for a few frames after upValue is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandGauge : MonoBehaviour {

	MyWork w;
	GameData gd;

	public Image	img_gauge;				//ゲージ自体の画像
	public Image	img_point;				//丸の点（見えないタイプ）
	public UIImageEffectBlinkColor ef_blink;	//点滅エフェクト
	public Button	button;					//ゲージスタートのボタン自体
	public Text		text_success;			//Preffect!!!などの判定表示テキスト
	[Tooltip("開始時オフ状態")]
	public bool		startDisable;

	public Text		text_up;				//攻撃力アップボーナスの表示
	public Text		text_combo;				//連撃数の表示

	[HideInInspector]
	float	time = 0.7f;	//ゲージが溜まるまでの秒数

	/// <summary>
	/// While false, gaugeButtonOn and gaugeButtonOff leave the button's interactable state as it
	/// is.
	/// </summary>
	bool button_on = true;		//ボタンを点ける使用になっているかどうか

	float time_c;
	float gaugeWidth;

	public enum Mode{
		ATTACK,
		GUARD,
	}
	public Mode mode;

	void Start(){
		initTool();
	}

	void Update(){
		// While all enemies are stopped, both the fill and the text refresh pause; time_c is not
		// advanced, so the run resumes where it left off.
		if (MapChara.isAllEnemyStop()) {
			return;
		}
		gauge();
		upValueLoop();
	}

	bool initTool_ok;
	void initTool(){
		// The guard lets gaugeStart call this even when it runs before Start.
		if (initTool_ok) {
			return;
		}
		initTool_ok = true;
		w = new MyWork();
		gd = GameObject.Find ("GameData").GetComponent <GameData>();

		// The bar's width at setup counts as full length, and fill is measured against it.
		gaugeWidth = img_gauge.rectTransform.sizeDelta.x;
		gaugeButtonOff ();
		if (startDisable) {
			gaugeOff ();
		}
	}

	public void offButton(){
		button_on = false;
	}

	public void onButton(){
		button_on = true;
	}

	public void gaugeButtonOn(){
		if (!button_on) {
			return;
		}
		button.interactable = true;
	}

	public void gaugeButtonOff(){
		if (!button_on) {
			return;
		}
		button.interactable = false;
	}

	public void gaugeOn(){
		gaugeButtonOn ();
	}

	public void gaugeOff(){
		gaugeButtonOff ();
		gaugeZero ();
		offSuccess ();
		gauge_stop = true;
	}

	public void gaugeStart(float time){
		initTool ();
		gaugeOn ();
		this.time = time;
		gauge_stop = false;
		time_c = 0f;
		ef_blink.stop ();
		gaugeZero ();
		offSuccess ();
	}

	public void gaugeStop(){
		gauge_stop = true;
		showSuccess ();
	}

	void showSuccess(){
		if (text_success == null) {
			return;
		}
		int per = successPer ();
		string[] text = new string[]{
			"Perfect!!!",
			"Wonderful!",
			"Good!",
			"Nice!",
			"Miss!",
		};
		string[] se = new string[]{
			"guard_perfect",
			"guard_success",
			"guard_success",
			"guard_success",
			"guard_miss",
		};
		// The thresholds are checked from the top and the first one the score meets wins: 90 shows
		// Wonderful, 80 Good, 75 to 79 Nice, 0 Miss, and only 100 gives Perfect.
		int[] successLine = new int[]{
			100,
			90,
			80,
			75,
			0,
		};
		for (int i = 0; i < successLine.Length; i++) {
			if (per >= successLine [i]) {
				text_success.text = text [i];
				gd.s.se("sound/se/Game/" + se[i]);
				break;
			}
		}
		text_success.gameObject.SetActive (true);
	}

	void offSuccess(){
		if (text_success == null) {
			return;
		}
		text_success.gameObject.SetActive (false);
	}

	public void gaugeReStart(){
		gauge_stop = false;
	}

	//ゲージが満タンかどうか
	public bool isMax(){
		if (img_gauge.rectTransform.sizeDelta.x >= gaugeWidth) {
			return true;
		}
		return false;
	}

	//ゲージの現在のパーセント
	public float getPer(){
		return img_gauge.rectTransform.sizeDelta.x / gaugeWidth;
	}

	//ゲージの現在の判定で成功パーセントを取る
	public int successPer(){
		// The score peaks when the bar is half full: fill 0.5 gives 100 and 0.6 gives 90. Anything
		// at 95 or above (fill 0.45 to 0.55) becomes 100, and anything below 75 (outside 0.25 to
		// 0.75) becomes 0.
		float range = (100f - Mathf.Abs (50f - (getPer () * 100)));
		if (range >= 95f) {
			return 100;
		}
		if (range < 75) {
			return 0;
		}
		return (int)range;
	}

	public void setAttackUpValue(float x){
		if (text_up == null) {
			return;
		}
		text_up.text = "x" + w.toRoundDown (x, 1);
		if (upValue_on) {
			upValue_c++;
		}
	}

	public void setComboValue(int x){
		if (text_combo == null) {
			return;
		}
		text_combo.text = "" + x;
		if (upValue_on) {
			upValue_c++;
		}
	}

	/// <summary>
	/// These are shared by all gauges, and the counter rises once for each text actually updated,
	/// so the flag clears after two updates in total.
	/// </summary>
	static bool upValue_on = false;
	static int upValue_c = 0;
	//戦闘シーン開始時二回upValueLoopをする
	public static void upValue(){
		upValue_on = true;
		upValue_c = 0;
	}

	void upValueLoop(){
		if (upValue_on == false) {
			return;
		}
		setAttackUpValue (gd.getAttackUpPer ());
		setComboValue (gd.getComboNum ());
		if (upValue_c >= 2) {
			upValue_on = false;
		}
	}

	bool gauge_stop;

	void gauge(){
		if (gauge_stop) {
			return;
		}
		if (img_gauge.rectTransform.sizeDelta.x >= gaugeWidth) {
			return;
		}
		time_c += Time.deltaTime;
		Vector2 size = img_gauge.rectTransform.sizeDelta;
		// Width grows linearly: with time 0.7, the bar is half wide after 0.35 s. Once it is full,
		// the width check above stops further work, so the sound and blink fire only once per run.
		size.x = gaugeWidth * (time_c / time);
		if (time_c >= time) {
			if(mode == Mode.ATTACK){
				gd.s.se ("sound/se/Game/attackGauge");
			}
			size.x = gaugeWidth;
			ef_blink.play ();
		}
		img_gauge.rectTransform.sizeDelta = size;
	}

	void gaugeZero(){
		Vector2 size = img_gauge.rectTransform.sizeDelta;
		size.x = 0;
		img_gauge.rectTransform.sizeDelta = size;
	}




}
