/*
 * Grows an object's scale up to its normal size, then removes only this component. With normal1
 * set, all three axes rise by speed per second from the current x scale until they reach 1.
 * Otherwise Start records the current scale as the target and shrinks the object first, and Update
 * grows it until time seconds pass, then snaps it to the target.
 */
using UnityEngine;


public class GOEffectFadeInSmallToNormal : MonoBehaviour {


	private Transform tra;
	
	private Vector3 baseScale;//基本の大きさ
	private Vector3 startScale;//初期大きさ
	
	private Vector3 addScale;//加減していく値
	private float timeCount;//時間カウント
	
	public float speed = 1f;//スケール1の時の速度
	[TooltipAttribute("通常サイズがスケール1の時")]
	public bool normal1 = true;//通常サイズがスケール1の時
	[TooltipAttribute("スケール１でない場合のエフェクトにかける時間（秒）")]
	public float time = 1;//何秒かけてサイズを等倍にもどすか
	
	private Vector3 v;
	
	// Use this for initialization
	void Start () {
		
		tra = this.transform;
		
		//スケール変更型だった場合
		if(!normal1){
			//通常のスケールを取得しておく
			baseScale = tra.localScale;
			
			// With scale 2 and time 1 the step is 0.002, which is also the starting scale; Update
			// adds 0.002 per elapsed millisecond, so after one second the scale is near 2.
			addScale = (baseScale / (time * 1000f));
			
			startScale = addScale;
		
			tra.localScale = startScale;
		}
			
	}
	
	// Update is called once per frame
	void Update () {
		
		if(normal1){
			
			v = tra.localScale;
			
			//拡大
			float vv = (speed * Time.deltaTime) + v.x;
			if(vv > 1){
				vv = 1;	//がん止め
			}
			v.x = vv;
			v.y = vv;
			v.z = vv;
			
			tra.localScale = v;
						
			if(vv >= 1){
				//終わり
				Destroy(this);
				return;
					
			}
			
		}
		else{
			//拡大
			tra.localScale += addScale * (Time.deltaTime * 1000);
			
			timeCount += Time.deltaTime;

				//終わり
			if(timeCount >= time){
				tra.localScale = baseScale;
				Destroy(this);
				
				return;
				
			}
			
		}
		
	}
}
