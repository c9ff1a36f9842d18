/*
 * Spins an object on its enabled axes at speed degrees per second, reversed by rotateReverse.
 * After stop(), later frames turn it back toward the rotation it had in Start at the same rate.
 * Once an enabled axis's Euler angle matches its starting value exactly, Update halts until
 * restart() clears the halt.
 */
using UnityEngine;

public class GOEffectRotate : MonoBehaviour {

	public float speed = 30;//回転速度
	public bool y = true;
	public bool x = false;
	public bool z = false;
	public bool rotateReverse = false;
	
	private Transform tra;
	private Vector3 rotate;
	private Vector3 baseRotation;
	private bool stopFlag;
	private bool stopstart;
	
	// Use this for initialization
	void Start(){
		
		tra = this.transform;
		baseRotation = tra.rotation.eulerAngles;
		
	}
	
	// Update is called once per frame
	void Update() {
		
		if(stopFlag) {
			return;	
		}
	
		rotate = Vector3.zero;
		int dir = 1;
		if(rotateReverse){
			dir = -1;
		}
		
		if(x){
			rotate.x = speed * dir * Time.deltaTime;	
		}
		if(y){
			rotate.y = speed * dir * Time.deltaTime;	
		}
		if(z){
			rotate.z = speed * dir * Time.deltaTime;	
		}
		
		//もとの角度に戻す動作に入った場合
		if(stopstart) {
			
			bool xx = false;
			bool yy = false;
			bool zz = false;
			
			tra.rotation = Quaternion.RotateTowards(tra.rotation, Quaternion.Euler (baseRotation), speed * Time.deltaTime);
			
			if(x){
				if(tra.rotation.eulerAngles.x == baseRotation.x){	xx = true;	}
			}
			if(y){
				if(tra.rotation.eulerAngles.y == baseRotation.y){	yy = true;	}
			}
			if(z){
				if(tra.rotation.eulerAngles.z == baseRotation.z){	zz = true;	}
			}
		
			// A match on any one enabled axis is enough to end the return and set the halt.
			if (xx || yy || zz) {
				stopFlag = true;
				stopstart = false;
			}
			
			return;	
		}
		
		tra.Rotate(rotate);
	
	}
	
	public void stop() {
	
		stopstart = true;
	}
	
	/// <summary>
	/// Clears only the halt. If it is called while the return is still running, that return keeps
	/// going.
	/// </summary>
	public void restart(){
	
		stopFlag = false;
	}
	
}
