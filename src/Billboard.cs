/*
 * Turns the object about its vertical axis to face a camera, but only while its renderer is
 * visible and only once every skip visible frames. Because skip is static, setSkip changes the
 * rate for every instance at once.
 */
using UnityEngine;

public class Billboard: MonoBehaviour
{
	private Transform tra;
	public Renderer rend;//ここにセット　マトリアルを入れておくと一部のシェーダーでビルボード外れるから
	
	public static int skip = 10;
	public static void setSkip (int x){
	
		skip = x;
		
	}
	
	[TooltipAttribute("カメラもレンダーも未セットでOK　直接指定したい場合に利用")]
	public Camera camera;

	/// <summary>
	/// Starts high so the first visible frame turns the object at once.
	/// </summary>
	private int skip_c = 1000;

	void Start (){
		
		tra = this.transform;
		
		if(rend == null){
			rend = this.gameObject.GetComponent<Renderer>();	
		}
		
		if(camera == null){
			camera = Camera.main;
		}
		
		
	}
	
	void Update() {
		billboard();	
	}
	
	void billboard() {
		
		//ビルボードした絵
		if(rend != null){
			if (!rend.isVisible) {
				return;
			}
		}
		
		if(tra.gameObject){	skip_c ++; }
			
		
		if(skip_c < skip){
			return;
		}
		skip_c = 0;
		
		
		Vector3 targetPos = camera.transform.position;
		targetPos.y = tra.position.y;
		tra.LookAt (targetPos);
	
	}
	
	
}
