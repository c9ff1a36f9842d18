/*
 * Shows a non-negative integer as UI Images cloned from a hidden template, one clone per digit,
 * with optional zero padding, right alignment and an optional Gauge that receives the same value.
 * init loads the digit sheet, hides the template and works out the digit spacing, then calls
 * setNum. setNum caps the value at the largest number that fits, destroys the previous clones and
 * lays out new ones. Start calls init only if nothing has called it before.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUIImageNum : MonoBehaviour {
	public string numSpriteName = "img/num14x24";
	[Tooltip("初期表示数値")]
	public int num = 1;
	[Tooltip("桁数")]
	public int digit = 8;
	[Tooltip("先頭に０を表示する")]
	public bool zero;
	[Tooltip("右寄せ")]
	public bool rightAlignment;
	[Tooltip("文字間がくっつく場合のオフセット。1文字分の横幅の何割量シフトするか（1.0=100%）")]
	public float offset=0.1f;
	public GameObject baseImageGO;
	[Tooltip("ゲージと連携する場合にセット")]
	public Gauge gauge;

	private Transform trans;
	public Sprite[] sprites;
	private Image baseImage;
	private RectTransform baseImageRectTrans;
	private Vector3 basePos;
	private float w=1;
	private float h=1;
	[HideInInspector]
	public float spriteW;
	[HideInInspector]
	public Image[] makeImages = new Image[10];
	[HideInInspector]
	public int digitNow;


	private bool initOK;

	void Start () {
		if(initOK)
			return;
		
		init (numSpriteName, num, digit, zero,rightAlignment);
	}
	
	void Update () {
	
	}

	//ゲージと連携する場合はinitGaugeから
	public void initGauge(int max,int now)
	{
		if (gauge) {
			gauge.setInit(max, now);
		}
	}

	public void init()
	{
		init(numSpriteName,num,digit,zero,rightAlignment);
	}

	public void init(string spritename,int numm,int ketaa,bool zeroo,bool rightt)
	{
		initOK = true;

		numSpriteName = spritename;
		num = numm;
		digit = ketaa;
		zero = zeroo;
		rightAlignment = rightt;

		if(spritename != null)
		{
			sprites = Resources.LoadAll<Sprite>(numSpriteName);
		}
		baseImage = baseImageGO.GetComponent<Image>();
		baseImageRectTrans = baseImageGO.GetComponent<RectTransform>();

		baseImageGO.SetActive(false);	// ベースは非表示にしておく
		basePos = baseImageRectTrans.position;

		trans = transform;
		spriteW = sprites[0].rect.width;
		// The spacing is a tenth of the sprite width plus offset times that tenth; for a width of
		// 1.4 and offset 0.1 this gives 0.14 + 0.014 = 0.154. setNum multiplies it by 1000 and the
		// template's x scale.
		w = sprites[0].bounds.size.x/10+offset*(sprites[0].bounds.size.x/10);
		h = sprites[0].bounds.size.y/10;
		int nn = num;
		num=-1;
		setNum(nn);
	}

	public void setNum(int x)
	{
		if (x < 0) {
			x=0;
		}
		num = x;
		string s = string.Empty+x;
		// Example: with digit 3, the value 12345 is shown as "999", and x becomes 999 for the
		// gauge, while num keeps 12345.
		if (s.Length > digit) {
			s = string.Empty;
			for(int i=0;i<digit;i++)
			{
				s += "9";
			}
			x = int.Parse(s);
		}

		if(zero)
		{
			for(int i=s.Length;i<digit;i++)
			{
				s = "0"+s;
			}
		}
		// 再作成
		Transform[] tt = trans.GetComponentsInChildren<Transform>();
		for (int i = 0; i < tt.GetLength(0); i++) {
			if (tt[i] == trans) continue;
			if(tt[i].name.Equals("base"))
				continue;
			Destroy(tt[i].gameObject);
		}
		
		//UI初期位置調整
		float osx = 0;
		digitNow = s.Length;
		// Right alignment shifts the digits by the number of empty places; for example, digit 8
		// showing "42" moves them by 6 digit widths.
		if (!zero && rightAlignment)
		{
			osx = (digit-s.Length)*w*1000*baseImageRectTrans.localScale.x;
		}

		for(int i=0;i<s.Length;i++)
		{
			int n = int.Parse(s.Substring(i,1));
			baseImage.sprite = sprites[n];

			GameObject g = (GameObject)Instantiate(baseImageGO);
			RectTransform t2 = g.GetComponent<RectTransform>();
			// makeImages has 10 slots, so at most 10 digits can be recorded.
			makeImages[i] = g.GetComponent<Image>();

			t2.SetParent(trans);
			basePos = baseImageRectTrans.localPosition;
			t2.localPosition = new Vector3(basePos.x+ (osx+ w*1000*baseImageRectTrans.localScale.x*i),basePos.y,basePos.z);		// x=w //sprite.rect.width は　ローカル座標ではない。

			t2.localScale = baseImageRectTrans.localScale;
			g.SetActive(true);
		
			g.transform.name = "base"+i;
		}

		if (gauge) {
			gauge.setNum(x);
		}
	}
}
