using UnityEngine;

// お知らせエフェクト
public class GOEffectFadeOutNormalToThin : MonoBehaviour {

	private Vector3 baseScale;
	private Transform tra;
	
	[TooltipAttribute("フェードアウト時間")]
	public float time = 0.5f;//かける時間
	
	private float timeC;
	
	// Use this for initialization
	void Start () {
		
		tra = this.transform;
		
		Vector3 v = tra.localScale;
		baseScale = v;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		timeC += Time.deltaTime;
		
		Vector3 v = tra.localScale;
		v.y = ((1f - timeC/time) * baseScale.y);
		tra.localScale = v;
		
		if(timeC >= time){
			tra.localScale = new Vector3(v.x,0.1f,v.z);
			
			Destroy(this);
			
		}
	}
}
