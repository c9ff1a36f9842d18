/*
 * Shows queued text messages one at a time. A bar slides in from the left, then each message
 * slides in, stays for one second and slides out, and the bar leaves once the queue is empty. Any
 * code queues text through the static add. A scene state machine runs from Update: changeScene
 * only records the next scene, initScene applies it and runs its entry step, and loopScene runs
 * the current scene's step every frame. Waits are counted in seconds by waitLoop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class SmallTextBar : MonoBehaviour
	{
		public RectTransform rect_bar;
		public RectTransform rect_text;
		public Text text;
		
		enum Scene
		{
				NONE,
				HIDE,
				IN,
				TEXT_SET,
				TEXT_IN,
				TEXT_WAIT,
				TEXT_OUT,
				OUT,
		}

		Scene scene;
		Scene nextScene;

		/// <summary>
		/// Static, so every instance shares one queue, and Start on any instance clears it.
		/// </summary>
		static List<string> list_text = new List<string> ();

		float wait_time;
		float wait_c;
		bool wait_on;
		
		float in_speed = 3000;
		float text_in_speed = 3000;
	
		void Start ()
		{
				list_text.Clear ();
				changeScene (Scene.HIDE);
		}
	
	
		/// <summary>
		/// loopScene runs before initScene, so a change requested by a loop step gets its entry
		/// step in the same frame and its first loop step in the next frame.
		/// </summary>
		void Update ()
		{
				loopScene ();
				initScene ();
				

				waitLoop ();

				checkTextLoop ();

		}

		public static void add (string text)
		{
				list_text.Add (text);
		}

		/// <summary>
		/// Starts the bar only from HIDE. Text added while the bar is showing is picked up by
		/// TEXT_SET after the current message.
		/// </summary>
		void checkTextLoop ()
		{
				if (scene != Scene.HIDE)
						return;
				if (list_text.Count > 0) {
						changeScene (Scene.IN);
				}
		}

		/// <summary>
		/// Takes effect at the next initScene; if it is called more than once before that, the last
		/// call wins.
		/// </summary>
		void changeScene (Scene scene)
		{
				nextScene = scene;
		}

		void setWait (float time)
		{
				wait_time = time;
				wait_c = 0;
				wait_on = true;
		}

		bool isWaitEnd ()
		{
				return !wait_on;
		}

		/// <summary>
		/// Example: after setWait(1) at 60 fps, wait_on clears after about 60 frames.
		/// </summary>
		void waitLoop ()
		{
				if (!wait_on)
						return;
				wait_c += Time.deltaTime;
				if (wait_c >= wait_time) {
						wait_on = false;
				}
		}

		void initScene ()
		{
				if (scene == nextScene)
						return;
				scene = nextScene;
				switch (scene) {
				case Scene.HIDE:
						hideInit ();
						break;
				case Scene.IN:
						inInit ();
						break;
				case Scene.TEXT_SET:
						text_setInit ();
						break;
				case Scene.TEXT_IN:
						text_inInit ();
						break;
				case Scene.TEXT_WAIT:
						text_waitInit ();
						break;
				case Scene.TEXT_OUT:
						text_outInit ();
						break;
				case Scene.OUT:
						outInit ();
						break;
				default:
						break;
				}
		}
		
		void loopScene ()
		{
				
				switch (scene) {
				case Scene.HIDE:
						hideLoop ();
						break;
				case Scene.IN:
						inLoop ();
						break;
				case Scene.TEXT_SET:
						text_setLoop ();
						break;
				case Scene.TEXT_IN:
						text_inLoop ();
						break;
				case Scene.TEXT_WAIT:
						text_waitLoop ();
						break;
				case Scene.TEXT_OUT:
						text_outLoop ();
						break;
				case Scene.OUT:
						outLoop ();
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// Parks the bar off to the right and deactivates it, ready for the next entry.
		/// </summary>
		void hideInit ()
		{
			rect_bar.anchoredPosition = new Vector3 (1300, 252, 0);
				rect_bar.gameObject.SetActive (false);
		}

		void hideLoop ()
		{
		}

		void inInit ()
		{
		rect_bar.anchoredPosition = new Vector3 (-1300, 252, 0);
				rect_bar.gameObject.SetActive (true);
				rect_text.gameObject.SetActive (false);
		}

		/// <summary>
		/// Moves 850 units at 3000 units per second, about 0.28 s, then snaps exactly onto the
		/// target once within 1 unit.
		/// </summary>
		void inLoop ()
		{
			Vector3 target = new Vector3 (-450, 252, 0);
			rect_bar.anchoredPosition = Vector3.MoveTowards (rect_bar.anchoredPosition, target, in_speed * Time.deltaTime);
			if (Vector3.Distance (rect_bar.anchoredPosition, target) < 1) {
				rect_bar.anchoredPosition = target;
						changeScene (Scene.TEXT_SET);
				}
		}

		/// <summary>
		/// With an empty queue the bar leaves; otherwise the oldest message is removed from the
		/// queue and shown.
		/// </summary>
		void text_setInit ()
		{
				if (list_text.Count < 1) {
						changeScene (Scene.OUT);
				} else {
						text.text = list_text [0];
						list_text.RemoveAt (0);
						changeScene (Scene.TEXT_IN);
				}
		}

		void text_setLoop ()
		{
		}

		void text_inInit ()
		{
				text.gameObject.SetActive (true);
				// Starts the text at x -400 for an 813-unit slide to 413.
				rect_text.anchoredPosition = new Vector3 (-400, 0);
		}

		void text_inLoop ()
		{
			Vector3 target = new Vector3 (413, 0, 0);
			rect_text.anchoredPosition = Vector3.MoveTowards (rect_text.anchoredPosition, target, text_in_speed * Time.deltaTime);
			if (Vector3.Distance (rect_text.anchoredPosition, target) < 1) {
				rect_text.anchoredPosition = target;
						changeScene (Scene.TEXT_WAIT);
				}
		}

		void text_waitInit ()
		{
				setWait (1);
		}

		void text_waitLoop ()
		{
				if (isWaitEnd ())
						changeScene (Scene.TEXT_OUT);
		}

		void text_outInit ()
		{
		}

		/// <summary>
		/// Goes back to TEXT_SET, so the bar stays up while more messages are queued.
		/// </summary>
		void text_outLoop ()
		{
			Vector3 target = new Vector3 (-400, 0, 0);
			rect_text.anchoredPosition = Vector3.MoveTowards (rect_text.anchoredPosition, target, text_in_speed * Time.deltaTime);
			if (Vector3.Distance (rect_text.anchoredPosition, target) < 1) {
				rect_text.anchoredPosition = target;
				rect_text.gameObject.SetActive (false);
						changeScene (Scene.TEXT_SET);
				}
		}

		void outInit ()
		{
		}

		/// <summary>
		/// Leaves to the left; hideInit then moves the bar to the right side.
		/// </summary>
		void outLoop ()
		{
			Vector3 target = new Vector3 (-1300, 252, 0);
			rect_bar.anchoredPosition = Vector3.MoveTowards (rect_bar.anchoredPosition, target, in_speed * Time.deltaTime);
			if (Vector3.Distance (rect_bar.anchoredPosition, target) < 1) {
				rect_bar.anchoredPosition = target;
						changeScene (Scene.HIDE);
				}
		}
	}
}
