/*
 * Animates a SpriteRenderer's color back and forth between its starting color and a target given
 * as 0–255 RGBA values. Start derives a per-millisecond step for each channel so that one leg
 * takes time seconds. Update adds that step scaled by frame time, clamps to 0–1, snaps any
 * overshoot to the end color and reverses once all four channels arrive. stop freezes the cycle
 * and restores the starting color; play resumes it.
 */
using UnityEngine;
namespace SpriteEffect
{
	public class BlinkColor : MonoBehaviour//rgbaを指定サイクルごとに変色
	{
		/// <summary>
		/// Read as four 0–255 values in r, g, b, a order and divided by 255; fewer than four
		/// entries throws in Start.
		/// </summary>
		public int[] rgba;		//変色の際の目標となる色
		[Tooltip("一回変化するまでの秒")]
		public float time = 0.3f;		//一回変化するまでの秒
		/// <summary>
		/// Zero or less keeps the cycle running indefinitely, because the countdown in Update only
		/// runs for positive values.
		/// </summary>
		[Tooltip("指定すると、指定秒後に停止")]
		public float stopTime;	//変色停止

		SpriteRenderer  img;
		Color baseColor;			//最初の色
		Color targetColor;		//目標の色
		float[] add = new float[4];		//1msで変化する量 [r,g,b,a]
		int dir = 1;		//進行方向
		float timeC;
		bool stopFlag;

		// Use this for initialization
		void Start ()
		{
			img = gameObject.GetComponent<SpriteRenderer> ();
			baseColor = img.color;
			targetColor = new Color (rgba [0] / 255f, rgba [1] / 255f, rgba [2] / 255f, rgba [3] / 255f);

			// Example: base red 1.0, target red 0, time 0.3 gives (0 - 1) / 300 ≈ -0.00333 per ms,
			// so a 16 ms frame lowers red by about 0.053.
			add [0] = (targetColor.r - baseColor.r) / (time * 1000);		//指定終了時間、msあたり進む量 [r]
			add [1] = (targetColor.g - baseColor.g) / (time * 1000);		//指定終了時間、msあたり進む量 [g]
			add [2] = (targetColor.b - baseColor.b) / (time * 1000);		//指定終了時間、msあたり進む量 [b]
			add [3] = (targetColor.a - baseColor.a) / (time * 1000);		//指定終了時間、msあたり進む量 [a]
		}

		// Update is called once per frame
		void Update ()
		{
			if (stopFlag) {
				return;
			}
			// timeC only advances here and is reset by stop, so it measures running time since
			// Start or the last stop.
			if (stopTime > 0) {
				timeC += Time.deltaTime;
				if (timeC >= stopTime) {
					timeC = 0;
					stop ();			//変色停止
					return;
				}
			}
			// Steps from the renderer's current color, so a change made to it elsewhere is carried
			// into the next step.
			Color col = img.color;
			// Multiplying by deltaTime * 1000 turns the per-ms step into this frame's elapsed
			// milliseconds; dir flips the sign on the return leg.
			col.r += add [0] * dir * Time.deltaTime * 1000;		//色１
			col.g += add [1] * dir * Time.deltaTime * 1000;		//色２
			col.b += add [2] * dir * Time.deltaTime * 1000;		//色３
			col.a += add [3] * dir * Time.deltaTime * 1000;		//透明度
			//1より大きかったらリミットかける
			if (col.r > 1) {
				col.r = 1;
			} else if (col.r < 0) {
				col.r = 0;
			}
			//1より大きかったらリミットかける
			if (col.g > 1) {
				col.g = 1;
			} else if (col.g < 0) {
				col.g = 0;
			}
			//1より大きかったらリミットかける
			if (col.b > 1) {
				col.b = 1;
			} else if (col.b < 0) {
				col.b = 0;
			}
			//1より大きかったらリミットかける
			if (col.a > 1) {
				col.a = 1;
			} else if (col.a < 0) {
				col.a = 0;
			}


			//進行方向に対しての処理
			if (dir == 1) {
				// A channel snaps to the target only once it has passed it in its own direction of
				// travel; a channel whose target equals its base has a zero step and is never
				// moved.
				if (targetColor.r > baseColor.r && col.r >= targetColor.r) {
					col.r = targetColor.r;
				} else if (targetColor.r < baseColor.r && col.r <= targetColor.r) {
					col.r = targetColor.r;
				}
				if (targetColor.g > baseColor.g && col.g >= targetColor.g) {
					col.g = targetColor.g;
				} else if (targetColor.g < baseColor.g && col.g <= targetColor.g) {
					col.g = targetColor.g;
				}
				if (targetColor.b > baseColor.b && col.b >= targetColor.b) {
					col.b = targetColor.b;
				} else if (targetColor.b < baseColor.b && col.b <= targetColor.b) {
					col.b = targetColor.b;
				}
				if (targetColor.a > baseColor.a && col.a >= targetColor.a) {
					col.a = targetColor.a;
				} else if (targetColor.a < baseColor.a && col.a <= targetColor.a) {
					col.a = targetColor.a;
				}
				// Direction flips only when all four channels sit on the target values assigned
				// above. Each step is scaled to the same time, so channels with different
				// distances arrive on the same frame.
				if (col == targetColor) {
					dir *= -1;
				}
			} else if (dir == -1) {
				// The return leg mirrors the forward checks against baseColor, using the same
				// comparison of target against base to know which way each channel is moving.
				if (targetColor.r > baseColor.r && col.r <= baseColor.r) {
					col.r = baseColor.r;
				}else if (targetColor.r < baseColor.r && col.r >= baseColor.r) {
					col.r = baseColor.r;
				}
				if (targetColor.g > baseColor.g && col.g <= baseColor.g) {
					col.g = baseColor.g;
				}else if (targetColor.g < baseColor.g && col.g >= baseColor.g) {
					col.g = baseColor.g;
				}
				if (targetColor.b > baseColor.b && col.b <= baseColor.b) {
					col.b = baseColor.b;
				}else if (targetColor.b < baseColor.b && col.b >= baseColor.b) {
					col.b = baseColor.b;
				}
				if (targetColor.a > baseColor.a && col.a <= baseColor.a) {
					col.a = baseColor.a;
				}else if (targetColor.a < baseColor.a && col.a >= baseColor.a) {
					col.a = baseColor.a;
				}

				if (col == baseColor) {
					dir *= -1;
				}
			}
			//最後に色を反映
			img.color = col;
		}

		/// <summary>
		/// Restores baseColor and resets the countdown, but leaves dir unchanged.
		/// </summary>
		public void stop ()			//変色停止
		{
			stopFlag = true;
			timeC = 0;
			img.color = baseColor;
		}

		/// <summary>
		/// Only clears the flag; the cycle continues from the current color in the current
		/// direction.
		/// </summary>
		public void play ()		//変色再開
		{
			stopFlag = false;
		}

	}
}
