using UnityEngine;


public class GOEffectBigSmall : MonoBehaviour {


	private Transform trans;
	
	private Vector3 baseScale;//基本の大きさ
	
	public float range = 0.05f;//どれだけの大きさで上下するか	
	public float speed = 0.3f;//その速度
	
	private int dir = 1;
	
	// Use this for initialization
	void Start () {

		trans = this.transform;
		
		//通常のスケールを取得しておく
		baseScale = trans.localScale;

	
	}
	
	// Update is called once per frame
	void Update () {
		
		//移動
		float s = trans.localScale.x;
		s += speed * dir * Time.deltaTime;
		
		//限界制御
		if(s >= baseScale.x + range){
			dir *= -1;
			s = baseScale.x + range;
		}
		else if(s <= baseScale.x - range){
			dir *= -1;
			s = baseScale.x - range;
		}
		
		trans.localScale = new Vector3(s,s,s);
		
	}

}
