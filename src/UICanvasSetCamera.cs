/*
 * Points a UI canvas at the main camera, tags it, and registers its GraphicRaycaster in a static
 * list shared by all instances. In landscape mode, or on Windows and macOS standalone players, a
 * canvas whose reference resolution is taller than it is wide scales by height. only enables input
 * on the given canvas's raycaster and disables all others; onlyOff re-enables them all. Both first
 * drop destroyed entries from the list.
 */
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
		addRaycaster (GetComponent<GraphicRaycaster> ());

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
		rays.Add (ray);
	}

	static void cleanRaycaster ()
	{
		rays.RemoveAll (r => r == null);
	}

	public static void only (Canvas can)
	{
		cleanRaycaster ();
		foreach (GraphicRaycaster r in rays) r.enabled = r.gameObject == can.gameObject;
	}

	public static void onlyOff ()
	{
		cleanRaycaster ();
		foreach (GraphicRaycaster r in rays) r.enabled = true;
	}
}
