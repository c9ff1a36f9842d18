/*
 * Opens an object vertically. Start flattens its y scale to 0.1, and Update sets y to the elapsed
 * fraction of time multiplied by the recorded height. Once time seconds pass, it restores the full
 * scale and removes this component.
 */
using UnityEngine;

// お知らせエフェクト
public class GOEffectFadeInThinToNormal : MonoBehaviour {

	private Vector3 baseScale;
	private Transform tra;
	
	[TooltipAttribute("フェードイン時間")]
	public float time = 0.5f;//かける時間
	
	private float timeC;
	

	// Use this for initialization
	void Start () {
	
		tra = this.transform;
		
		Vector3 v = tra.localScale;
		baseScale = v;
		v.y = 0.1f;
		tra.localScale = v;

	}
	
	// Update is called once per frame
	void Update () {
		
		timeC += Time.deltaTime;
		
		//高さの比較で大きくしていくのだが、最初から0にしてると変化しないので明かに小さい0.1を利用する
		Vector3 v = tra.localScale;
		v.y = (timeC/time * baseScale.y);
		tra.localScale = v;
		
		if(timeC >= time){
			tra.localScale = baseScale;
			
			Destroy(this);
			
		}
	
	}
}
