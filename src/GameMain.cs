/*
 * Sets up per-scene helpers and drives a scene state machine. changeScene only records the
 * requested scene. Each Update first runs the current scene's task and then switches to the
 * requested scene if it differs, so a change takes effect after that frame's task has run.
 */
using UnityEngine;

public class GameMain : MonoBehaviour {
	
	private MyWork w;//作業用
	private MyDraw d;//描画
	[HideInInspector]
	public MySound s;//サウンド
		
	private MyTouch t;//タッチの処理
	
	private GameData gd;
	
	public static int FRAMERATE = 60;
	public static float FRAMESCALE = 1;

	private int fc=0;//フレームカウント

	private Scene scene = Scene.NONE;
	private Scene nextScene = Scene.NONE;
	/** シーン番号 */
	public enum Scene
	{
		NONE,
	}
	
	
	//画面がポーズしたときの処理
	private bool pc_start_pauseskip = false;
	private void OnApplicationPause(bool pause) {
	
		if (pause) {

		}
		else {
		
			if(pc_start_pauseskip){
				pc_start_pauseskip = false;
				
			}
			
		}
	}
	
	private string test = string.Empty;
	
	void Start () {
			
		w = this.gameObject.AddComponent<MyWork>();	//作業
		d = this.gameObject.AddComponent<MyDraw>();	//描画
			
		t = new MyTouch();	//タッチ処理	
		// Finds the persistent GameData object by name. Start throws if no such object exists.
		gd = GameObject.Find ("GameData").GetComponent<GameData>();
		
		//ここにあるのは製品版でも使う値
		d.setFontSize (12);
		d.setColor (255,255,255);
		
	}
	
	void Update () {
		
		fc ++;
		// fc wraps to 0 once it passes 1000, so it stays within 0 to 1000.
		if(fc > 1000){ fc = 0; }
		
		taskScene ();
		initScene ();
				
	}
	
	void OnGUI(){
		
		if (Event.current.type == EventType.Repaint) {
		
		} 
		
	}

	/** シーン変更 */
	public void changeScene(Scene scene)
	{
		this.nextScene = scene;
	}
	/** シーンの判断 */
	private bool isScene(Scene scene)
	{
		if( this.scene == scene ) return true;
		return false;
	}
	/** シーンの初期化 */
	private void initScene()
	{
		if( scene == nextScene ) return;
		scene = nextScene;
		
		switch( scene )
		{
		}
	}
	/** シーンのタスク */
	private void taskScene()
	{
		switch( scene )
		{
		}
	}
	
}
