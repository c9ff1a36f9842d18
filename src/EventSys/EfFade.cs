/*
 * Fades a black full-screen image in or out over time seconds. A caller instantiates it, calls
 * fadeIn or fadeOut with a parent, polls isEnd, then calls end to remove it. Until fadeIn or
 * fadeOut is called nothing animates, and isEnd already reports true.
 */
using UnityEngine;
using UnityEngine.UI;


namespace EventSys{
	public class EfFade : MonoBehaviour {
		
		public Image			img;	//使う画像
		public float			time = 0.7f;	//かかる時間

		float time_c;							//カウント
		public enum Type{						//タイプ
			NONE,
			OUT,	//だんだん暗く
			IN,		//だんだん明るく
		}
		Type			type;					//処理タイプ
		bool			fade_on;				//処理中かどうか

		void Start () {
			RectTransform rect = this.gameObject.GetComponent<RectTransform> ();
			rect.anchoredPosition = Vector3.zero;
			rect.localScale = Vector3.one;
			// Start runs after a fade call made in the same frame as instantiation, so the first
			// frame already shows the starting colour.
			if (type == Type.IN) {
				img.color = Color.black;
			} else if (type == Type.OUT) {
				img.color = Color.clear;
			}

		}
		
		void Update () {
			loop ();
		}

		public void fadeOut(Transform parent){
			transform.SetParent (parent);
			fade_on = true;
			time_c = 0f;
			type = Type.OUT;
		}

		public void fadeIn(Transform parent){
			transform.SetParent (parent);
			fade_on = true;
			time_c = 0f;
			type = Type.IN;
		}

		//終了しているか
		public bool isEnd(){
			return !fade_on;
		}

		//自分を消す
		public void end(){
			Destroy (gameObject);
		}
		//指定のタイプかどうか
		public bool isType(Type type){
			return type == this.type;
		}

		void loop(){
			if (fade_on == false) {
				return;
			}
			time_c += Time.deltaTime;
			if (time_c >= time) {
				if (type == Type.IN) {
					img.color = Color.clear;
				} else if (type == Type.OUT) {
					img.color = Color.black;
				}

				fade_on = false;
				return;
			}
			float a = 0f;
			if (type == Type.IN) {
				// Alpha falls from 1 to 0 for IN and rises from 0 to 1 for OUT; with time 0.7, it
				// is 0.5 after 0.35 s.
				a = 1 + ((0 - 1) * (time_c / time));
			} else if (type == Type.OUT) {
				a = 0 + ((1 - 0) * (time_c / time));
			}

			Color c = Color.black;
			c.a = a;
			img.color = c;

		}

	}

}
