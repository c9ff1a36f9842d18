using UnityEngine;
using UnityEngine.UI;

public class GOEffectBigLost : MonoBehaviour {

	private Transform trans;
   	
	public Image image;
   	
	private Vector3 baseScale;//基本の大きさ
   	
	[TooltipAttribute("通常のサイズからの倍率")]
	public float size = 1.3f;//baseScaleからの倍率
	
	public int frame = 10; //消えるまでのフレーム

	// Use this for initialization
	void Start () {
   		
		trans = this.transform;
		
		//通常のスケールを取得しておく
		baseScale = trans.localScale;
   	
	}
   
	// Update is called once per frame
	void Update () {
   			
		//フレームが1なら一フレームで。　5なら5フレームをかけて消える	
		
		//α値消去
		float a = image.color.a - 1f / frame; 
		if(a < 0){ a = 0;}
		image.color = new Color(image.color.r,image.color.g,image.color.b,a);
   		
		//大きくなる
		float b = trans.localScale.x + (baseScale.x * size - baseScale.x)/frame;
		
		if(b >= size * baseScale.x){//消すタイミング
			Destroy(this.gameObject);	

		}
		else { //大きさ更新
			trans.localScale = new Vector3(b,b,b);

		}

	}
	
}
