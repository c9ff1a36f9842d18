using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UICanvasSetCamera : MonoBehaviour
{
		
	public Canvas canvas;
	public bool landscape;
	public static List<GraphicRaycaster> rays = new List<GraphicRaycaster> ();

	// Use this for initialization
	void Start ()
	{
		canvas.worldCamera = Camera.main;

		gameObject.tag = "uicanvas";
		if (landscape || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {			
			CanvasScaler cs = gameObject.GetComponent<CanvasScaler> ();
			//縦長の基準解像度なら高さ基準
			if (cs.referenceResolution.x < cs.referenceResolution.y) {
				cs.matchWidthOrHeight = 1f;				
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void addRaycaster (GraphicRaycaster ray)
	{
	}

	static void cleanRaycaster ()
	{
	}

	public static void only (Canvas can)
	{
	}

	public static void onlyOff ()
	{
	}
}
