/*
 * Slides an object into place. Start shifts it by range along each enabled axis, in the negative
 * direction when scrollReverse is set. Update moves it back toward its starting position at speed
 * units per second and removes this component once it arrives.
 */
using UnityEngine;


public class GOEffectInScroll : MonoBehaviour {

	public float range = 0.5f;//どこまで離れるか	
	public float speed = 5f;//戻す速度
	public bool x = true;
	public bool y = false;
	public bool z = false;
	public bool scrollReverse = false;
	
	private Transform tra;
	private Vector3 basePos;//基本の位置
	
	private int dir = 1;
	
	private Vector3 vv;
	
	// Use this for initialization
	void Start () {
	
		tra = this.transform;
		basePos = tra.position;
		
		if(scrollReverse){
			dir = -1;
		}
		
		Vector3 v = tra.position;
		
		if(x){
			
			v.x += range * dir;	
			
		}
		if(y){
			v.y += range * dir;	
		}

		if(z){
			v.z += range * dir;	
		}
		
		tra.position = v;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		tra.position = Vector3.MoveTowards(tra.position,basePos,speed * Time.deltaTime);
		
		if(tra.position == basePos){
			
			Destroy(this);
			
		}
	
	}
}
