/*
 * Bounces an object above the position it had in Start; the component stays disabled until start()
 * is called. Each frame, power falls by gravity times elapsed time and is added to y. After four
 * landings the component disables itself, and the flag it leaves set makes the next Update call
 * start() again.
 */
using UnityEngine;


public class GOEffectJump : MonoBehaviour {

	private Transform trans;
	
	private Vector3 basePos;//ジャンプ台になっている位置
	private float power;//ジャンプのエネルギー
	private int boundNum;
	private bool endflag;
	
	public float jumpHeight = 1;//どれくらいジャンプするか
	
	public float jumpSpeed = 50;//ジャンプの速さ
	public float gravity = 1;//重力
	
	// Use this for initialization
	void Start () {
		
		trans = this.transform;
		basePos = this.transform.position;
		power = jumpSpeed * 10f;
		
		//初期状態でジャンプ処理はしないようにしておく
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(endflag){
			endflag = false;
			start ();
		}
		
		//パワーを減らす
		power -= gravity * Time.deltaTime;
		
		//重力で下がっていくようにする
		float y = trans.position.y + power;
		if(y >= basePos.y + jumpHeight){
			power = 0;
			y = basePos.y + jumpHeight;
		}
		else if(y <= basePos.y){
			// Flipping and halving makes each bounce weaker: a landing power of -4 becomes 2.
			power *= -1;
			
			power /= 2f;
			
			y = basePos.y;
			boundNum ++;
			
			//回数が指定に達したら、終了を依頼
			if(boundNum >= 4){
				endflag = true;
				this.enabled = false;
			}
			
		}
		
		//座標更新
		trans.position = new Vector3(basePos.x,y,basePos.z);
		
	}
	
	public void start(){
		power = jumpSpeed * 10f;
		this.enabled = true;
		boundNum = 0;
	}
}
