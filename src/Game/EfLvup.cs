/*
 * Places the level-up effect at a fixed local offset at normal scale and destroys it two seconds
 * later.
 */
using UnityEngine;

namespace Game{
	public class EfLvup : MonoBehaviour {

		float autoDel_time = 2f;

		void Start () {
			transform.localScale = Vector3.one;

			transform.localPosition = new Vector3(0,0.917f,0);
		}
		
		void Update () {
			autoDel();
		}

		void autoDel(){
			autoDel_time -= Time.deltaTime;
			if (autoDel_time <= 0) {
				Destroy (gameObject);
			}
		}

	}

}
