/*
 * Shows a non-negative integer as a row of sprite digits by cloning baseSprite once per digit
 * under this transform, spaced by the width of the first sprite in the sheet. Start loads the
 * sheet and must run before setNum, which destroys the previous digits and builds new ones.
 */
using UnityEngine;

public class MySpriteNum : MonoBehaviour {

	public string spritename = "img/num7x11";
	public int keta = 3;
	public GameObject baseSprite;

	Sprite[] sprites;
	float w;
	float h;

	public int x;
	public bool zero;

	SpriteRenderer baseSpriteR;
	Transform trans;
	GameObject gb;


	void Start () {
		sprites = Resources.LoadAll<Sprite>(spritename);
		trans = transform;
		gb = gameObject;

		baseSpriteR = baseSprite.GetComponent<SpriteRenderer>();

		w = sprites[0].bounds.size.x;
		h = sprites[0].bounds.size.y;

		setNum(x);
	}
	
	void Update () {
	
	}

	public void setNum(int xx)
	{
		if (xx < 0) {
			xx = 0;
		}
		string s = string.Empty+xx;

		// Pads with zeros only up to keta; a longer number is shown in full.
		if(zero)
		{
			for(int i=s.Length;i<keta;i++)
			{
				s = "0"+s;
			}
		}
		// 再作成
		Transform[] tt = trans.GetComponentsInChildren<Transform>();
		for (int i = 0; i < tt.GetLength(0); i++) {
			if (tt[i] == trans) continue;
			// Only children named exactly "base" are kept; the clones are named base0, base1 and
			// so on, so the next call removes them.
			if(tt[i].name.Equals("base"))
				continue;
			Destroy(tt[i].gameObject);
		}
		
		for(int i=0;i<s.Length;i++)
		{
			// The digit character is used directly as the sprite index, so '7' selects sprites[7].
			baseSpriteR.sprite = sprites[int.Parse(s.Substring(i,1)) ];

			GameObject g = (GameObject)Instantiate(baseSprite);
			g.transform.parent = trans;
			g.transform.localPosition = new Vector3(i*w,0,trans.position.z);	// x=w
			g.GetComponent<Renderer>().enabled = true;
		
			g.transform.name = "base"+i;
		}
	}
}
