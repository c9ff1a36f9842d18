/*
 * Cycles an Image through every sprite loaded from a Resources path, showing each for frameTime
 * seconds. Calling init before Start selects another path, and Start then skips its own load.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageEffectAnime : MonoBehaviour
{
	public string spriteName = "img/BadState_Poison";
	public float frameTime = 0.2f;

	Sprite[] sprites;
	Image baseImage;
	float time;
	int animeC;
	bool initOK;

	// Use this for initialization
	void Start ()
	{
		if (initOK) {
			return;
		}
		init (spriteName);
	}

	public void init (string spritename)
	{
		initOK = true;
		spriteName = spritename;
		sprites = Resources.LoadAll<Sprite> (spriteName);
		baseImage = transform.GetComponent<Image> ();
		baseImage.sprite = sprites [0];
		baseImage.SetNativeSize ();
		animeC = 0;
		time = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;
		if (time >= frameTime) {
			time = 0;
			// After init, the first tick shows sprites[0] again, since init already set it, before
			// the index starts advancing.
			baseImage.sprite = sprites [animeC];
			animeC++;
			if (animeC >= sprites.GetLength (0)) {
				animeC = 0;
			}
		}
	}
}
