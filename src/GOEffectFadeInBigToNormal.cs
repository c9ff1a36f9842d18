using UnityEngine;


public class GOEffectFadeInBigToNormal : MonoBehaviour {


	//大きくしたまま表示
	[TooltipAttribute("初期の大きい時のサイズを基本サイズの何倍かで指定")]
	public float bigsizebairitu = 2;//サイズをかける数
	public float time = 1;//何秒かけてサイズを等倍にもどすか


	private Transform tra;
	
	private Vector3 baseScale;//基本の大きさ
	private Vector3 startScale;//初期大きさ
	
	private Vector3 addScale;//縮小していく値
	private float timeCount;//時間カウント
	
	private Vector3 v;

	// Use this for initialization
	void Start () {
		
		tra = this.transform;
		
		//通常のスケールを取得しておく
		baseScale = tra.localScale;
		
		addScale = (baseScale - (baseScale * bigsizebairitu)) / (time * 1000f);
		
		startScale = baseScale * bigsizebairitu;
		
		tra.localScale = startScale;
			
	}
	
	// Update is called once per frame
	void Update () {
	
		//拡大
		tra.localScale += addScale * (Time.deltaTime * 1000);
		
		timeCount += Time.deltaTime;
		if(timeCount >= time){
			tra.localScale = baseScale;
			Destroy(this);
			
			return;
		}
	}
}
