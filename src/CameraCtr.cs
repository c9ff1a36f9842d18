/*
 * Moves this object toward the target character every frame and holds the camera as its child at
 * an offset, so turning the camera around this object circles the character. Start snaps to the
 * character and applies the high or normal offset and height limits. Each Update then applies the
 * sideways and vertical turns requested since the last frame and steps toward the character.
 */
using UnityEngine;

public class CameraCtr : MonoBehaviour {
	public bool camera_height_normal=true;
	public float camera_normal_y = 1.287804f;
	public float camera_normal_z = -0.79997f;
	public float camera_normal_height_min=0.2f;
	public float camera_normal_height_max=1.4f;

	public bool camera_height_high;
	public float camera_high_y = 3.1f;
	public float camera_high_z = -1.77f;
	public float camera_high_height_min=0.2f;
	public float camera_high_height_max=3.3f;

	public Transform target_chara;	//注視央対象
	private Transform target;		//注視央対象
	private Vector3 camera_basePos;

	private float tracking_speed = 5.0f; //追従速度


	float camera_height_min;
	float camera_height_max;

	public Camera camera;
	private Transform tra;
	private Transform mytra;


	void Start ()
	{
		target = transform;
		tra=camera.transform;
		mytra = transform;


		Vector3 a= target_chara.transform.position;
		mytra.position=a;

		// If both flags are set, setNormal runs last and wins; tra must be assigned before either
		// call.
		if (camera_height_high) {
			setHigh ();
		}
		if (camera_height_normal) {
			setNormal ();
		}

	}
	

	void Update ()
	{
		lookChara ();
		aroundCharaLoop ();
		aroundCharaVerticalLoop ();

		tracking ();
	}

	public void setNormal(){
		camera_basePos = new Vector3 (0, camera_normal_y, camera_normal_z);
		camera_height_min = camera_normal_height_min;
		camera_height_max = camera_normal_height_max;
		tra.localPosition=camera_basePos;
	}
	public void setHigh(){
		camera_basePos = new Vector3 (0, camera_high_y, camera_high_z);
		camera_height_min = camera_high_height_min;
		camera_height_max = camera_high_height_max;
		tra.localPosition=camera_basePos;
	}

	void lookChara(){
		tra.LookAt(target.position);
	}
	

	private float aroundChara_addValue;

	public void aroundChara(float addValue){
		// Requests add up until the next Update; for example, two calls of 90 at 60 frames per
		// second turn the camera 180 × 1/60 = 3 degrees.
		aroundChara_addValue +=addValue;
	}

	void aroundCharaLoop(){
		Vector3 ang = target.position;
		tra.RotateAround (ang, Vector3.up, (aroundChara_addValue) * Time.deltaTime);
		aroundChara_addValue = 0;
	}

	private float aroundCharaVertical_addValue;
	
	public void aroundCharaVertical(float addValue){
		aroundCharaVertical_addValue+=addValue;
	}
	
	void aroundCharaVerticalLoop(){
		Vector3 ang=target.position;	//ターゲットを中心に移動
		
		Vector3 targetChara = (target.position - tra.position).normalized;
		
		Vector3 top = target.position;
		top.y += 10;
		Vector3 targetCharaTop = (top - tra.position).normalized;
		
		// The directions to the target and to a point 10 above it span a vertical plane, so their
		// cross product is a horizontal axis, and turning about it tilts the camera up or down.
		Vector3 cross = Vector3.Cross (targetChara, targetCharaTop);
		tra.RotateAround (ang, cross, aroundCharaVertical_addValue * Time.deltaTime);
		
		// A step that takes the camera's local height out of range is undone by turning back the
		// same angle.
		if (tra.localPosition.y <= camera_height_min) {
			tra.RotateAround (ang, cross, -aroundCharaVertical_addValue * Time.deltaTime);
		}
		if (tra.localPosition.y >= camera_height_max) {
			tra.RotateAround (ang, cross, -aroundCharaVertical_addValue * Time.deltaTime);
		}
		aroundCharaVertical_addValue=0;
	}

	private void tracking(){
		if (target_chara == null) return;

		// MoveTowards moves at most 5 × deltaTime units per frame, for example 0.1 at 0.02 seconds
		// per frame, without overshooting.
		if (Vector3.Distance (mytra.position, target_chara.position)  >  0.01f) {
			// 追跡Targetの座標まで(一定速度で動いていきます)
			mytra.position = Vector3.MoveTowards(mytra.position, target_chara.position, tracking_speed*Time.deltaTime);
		}
	}

	public void setPosTarget(){
		mytra.position = target_chara.position;
	}
}
