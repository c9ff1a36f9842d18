using UnityEngine;

public class MySettingUI : MonoBehaviour {

	public UnityEngine.UI.CanvasScaler canvas;

	void Start () {
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			canvas.matchWidthOrHeight = 1f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
