/*
 * Plays a circle-wipe transition by resizing a mask rect over time seconds: OUT shrinks it from
 * 3000 square to nothing, and IN grows it back. It is driven like the plain fade: call fadeIn or
 * fadeOut with a parent, poll isEnd, then call end.
 */
using UnityEngine;
using UnityEngine.UI;


namespace EventSys{
	public class EfFadeCircle : MonoBehaviour {
		
		public RectTransform	rect;	//使うマスク
		public float			time = 0.7f;	//かかる時間

		float time_c;							//カウント
		public enum Type{						//タイプ
			NONE,
			OUT,	//縮小
			IN,		//拡大
		}
		Type			type;					//処理タイプ
		bool			fade_on;				//処理中かどうか

		void Start () {
			RectTransform rect = this.gameObject.GetComponent<RectTransform> ();
			rect.anchoredPosition = Vector3.zero;
			rect.localScale = Vector3.one;
			if (type == Type.IN) {
				this.rect.sizeDelta = Vector2.zero;
			} else if (type == Type.OUT) {
				// The starting size is set before the first frame, provided the fade call came
				// before Start ran.
				this.rect.sizeDelta = new Vector2(3000f, 3000f);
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
				// Past the end time the size snaps to its final value, so a frame that overshoots
				// never leaves it part way.
				float px_ = 0;
				if (type == Type.OUT) {
					px_ = 0f;
				} else if (type == Type.IN) {
					px_ = 3000;
				}
				rect.sizeDelta = new Vector2 (px_, px_);

				fade_on = false;
				return;
			}
			float px = 0f;
			if (type == Type.OUT) {
				// Size is interpolated linearly; with time 0.7, it is 1500 after 0.35 s in either
				// direction.
				px = 3000	+ ((0 - 3000) * (time_c / time));
			} else if (type == Type.IN) {
				px = 0		+ ((3000 - 0) * (time_c / time));
			}
			rect.sizeDelta = new Vector2 (px, px);

		}

	}

}
