/*
 * Runs a dialogue window as a state machine kept in scene. Queued lines are taken one at a time,
 * typed out character by character, split into pages and advanced by taps, and the window scales
 * in before the text and out after it. Other code feeds it through addText, polls isWaitText or
 * isEnd, and calls close; UI buttons call button_tap and button_simau. Update runs every state
 * step in a fixed order each frame, and each step checks only scene, so one frame can pass through
 * several states. A separate slide of rect_main runs independently of the text states.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;

namespace EventSys
{
    public class TextSys : MonoBehaviour
    {
        private MyWork w;
        private GameData gd;

        public GameObject ob_main;
        public RectTransform rect_main;

        public GameObject ob_window;
        public Text text;
        /// <summary>
        /// Seconds per revealed character. show() spends each frame's deltaTime against it, so 0.01
        /// reveals about four characters in a 33 ms frame.
        /// </summary>
        [Tooltip("一文字表示する時間")]
        public float charTime = 0.01f;
        /// <summary>
        /// Queue of pending lines, read in order: load() always takes index 0 and removes it.
        /// </summary>
        private List<Data> list_text = new List<Data>();

        /// <summary>
        /// Page-advance marker. It is shown only while waiting in TAP and hidden on load, on tap
        /// and when the window closes.
        /// </summary>
        public GameObject ob_okuri;

        public GameObject ob_face;
        public Image img_face;
        public Text text_name;

        //シマウ駆動用
        public Text text_closeButton;

        /// <summary>
        /// Duration in seconds of both the grow-in and the shrink-out; windowIn_c is the elapsed
        /// counter for both.
        /// </summary>
        private float windowIn_time = 0.3f;

        public Scene scene = Scene.WAIT;
        private float windowIn_c;
        /// <summary>
        /// Number of characters of show_str to reveal next; reset to 0 for each new line and each
        /// new page.
        /// </summary>
        private int pos;
        /// <summary>
        /// Text still to display. After a page break it is replaced by the remainder, so the next
        /// page starts at index 0.
        /// </summary>
        private string show_str = string.Empty;
        private int faceID;
        private string faceName = string.Empty;
        /// <summary>
        /// The page limit is CHAR_MAX * ROW_MAX = 76 units as counted by w.lengthB; going past it
        /// splits the text into another page.
        /// </summary>
        static int CHAR_MAX = 38;
        static int ROW_MAX = 2;
        /// <summary>
        /// Interval for the typing sound; se_time_c accumulates only while SHOW runs.
        /// </summary>
        private float se_time = 0.05f;
        private float se_time_c;
        /// <summary>
        /// Set when the current page was cut short, so the next tap goes back to SHOW for the rest
        /// instead of ending the line.
        /// </summary>
        private bool return_show;

        //シマウ用
        private bool simau_on;
        /// <summary>
        /// simau_on is the toggled target; simau_move_on stays true only while rect_main is still
        /// sliding toward simau_pos.
        /// </summary>
        private bool simau_move_on;
        private Vector3 simau_pos;

        /// <summary>
        /// One queued line: text, face sprite number (0 for no face) and the speaker name shown
        /// beside the face.
        /// </summary>
        private class Data
        {
            public int faceID;
            public string text = string.Empty;
            public string name = string.Empty;
            public Data(string text, int faceID, string name)
            {
                this.text = text;
                this.faceID = faceID;
                this.name = name;
            }
        }

        // Use this for initialization
        void Start()
        {
            w = new MyWork();
            // A GameData object under that exact name must exist in the scene; gd supplies the
            // sounds in show() and the button handlers.
            gd = GameObject.Find("GameData").GetComponent<GameData>();
        }

        // Update is called once per frame
        void Update()
        {
            // Order matters: windowIn can hand over to load, and tap to waitText, within one
            // frame, because the later steps see the updated scene.
            wait();
            windowIn();
            load();
            show();
            tap();
            waitText();
            windowOut();

            simauLoop();
        }

        public void addText(string text)
        {
            // Face 0 makes load() hide the face panel, so this overload shows plain text.
            addText(text, 0, string.Empty);
        }

        public void addText(string text, int faceID, string name)
        {
            // Queues first, then wakes the machine. WAIT starts the grow-in and WAITTEXT goes
            // straight to LOAD; in LOAD, SHOW or TAP the line waits its turn in the queue.
            list_text.Add(new Data(text, faceID, name));
            if (scene == Scene.WAIT)
                scene = Scene.IN;
            if (scene == Scene.WAITTEXT)
                scene = Scene.LOAD;
            if (scene == Scene.OUT)
            {
                // Resetting the counter restarts the grow-in from zero scale even if the window
                // had partly shrunk, because windowIn computes the scale from windowIn_c alone.
                windowIn_c = 0;
                scene = Scene.IN;
            }
        }

        public bool isWaitText()
        {
            if (scene == Scene.WAITTEXT)
                return true;
            return false;
        }

        /// <summary>
        /// Has no effect unless every queued line has been shown and tapped through; a call at any
        /// other time is dropped, not deferred.
        /// </summary>
        public void close()
        {
            if (scene != Scene.WAITTEXT)
                return;

            scene = Scene.OUT;
        }

        /// <summary>
        /// True only after the shrink-out has finished, not as soon as close was called.
        /// </summary>
        public bool isEnd()
        {
            if (scene == Scene.WAIT)
                return true;
            return false;
        }

        private void wait()
        {
            if (scene != Scene.WAIT)
                return;
        }

        private void windowIn()
        {
            if (scene != Scene.IN)
                return;

            if (!ob_window.activeSelf)
                ob_window.SetActive(true);

            windowIn_c += Time.deltaTime;
            // Scale grows linearly with elapsed time, so 0.15 s into the 0.3 s animation gives
            // 0.5. It is then snapped to exactly one to remove any overshoot.
            ob_window.transform.localScale = Vector3.one * windowIn_c / windowIn_time;
            if (windowIn_c >= windowIn_time)
            {
                windowIn_c = 0;
                ob_window.transform.localScale = Vector3.one;
                scene = Scene.LOAD;
            }
        }

        private void load()
        {
            if (scene != Scene.LOAD)
                return;

            // An empty queue parks the machine in WAITTEXT, which re-enters LOAD as soon as a line
            // is queued.
            if (list_text.Count < 1)
            {
                scene = Scene.WAITTEXT;
                return;
            }

            //ロード開始
            pos = 0;
            Data data = list_text[0];
            show_str = data.text;
            faceID = data.faceID;
            faceName = data.name;
            list_text.RemoveAt(0);
            scene = Scene.SHOW;
            text.text = string.Empty;

            //顔用意
            ob_face.SetActive(false);
            // Face sprites are loaded by number: faceID 3 loads Images/Event/Face/face3 through
            // w.loadRSprite. Zero or negative leaves the face panel hidden.
            if (faceID > 0)
            {
                img_face.sprite = w.loadRSprite("Images/Event/Face/face" + faceID);
                text_name.text = faceName;
                ob_face.SetActive(true);
            }

            ob_okuri.SetActive(false);

        }

        private void show()
        {
            if (scene != Scene.SHOW)
                return;
            if (!text.gameObject.activeSelf)
                text.gameObject.SetActive(true);
            float time = Time.deltaTime;
            se_time_c += Time.deltaTime;
            if (se_time_c >= se_time)
            {
                se_time_c = 0;
                gd.s.se("sound/se/Game/text");
            }

            // Runs while the budget is not negative, so at least one step happens every frame.
            // With deltaTime 0.033 and charTime 0.01 the budget goes 0.033, 0.023, 0.013, 0.003,
            // and four steps run.
            while (time >= 0f)
            {
                // Each step shows pos characters before incrementing, so the step that sees pos
                // equal to Length shows the whole string.
                text.text = show_str.Substring(0, pos);
                pos++;

                if (pos > show_str.Length)
                {
                    scene = Scene.TAP;
                    return;
                }
                else if (w.lengthB(show_str.Substring(0, pos)) > CHAR_MAX * ROW_MAX)
                {
                    return_show = true;
                    show_str = show_str.Substring(pos - 1);
                    pos = 0;
                    scene = Scene.TAP;
                    return;
                }

                time -= charTime;
            }
        }

        private void tap()
        {
            if (scene != Scene.TAP)
                return;

            // Only reveals the marker; advancing happens in button_tap.
            if (!ob_okuri.activeSelf)
                ob_okuri.SetActive(true);
        }

        public void button_tap()
        {
            // Taps are ignored while the panel is slid away.
            if (simau_on)
                return;
            if (scene == Scene.SHOW)
            {
                gd.seSelect();
                ob_okuri.SetActive(false);
                // A tap during typing shows the whole page at once. w.strCut takes the leading
                // part that fits the 76-unit limit, and the characters after it become the next
                // page.
                if (w.lengthB(show_str) > CHAR_MAX * ROW_MAX)
                {
                    text.text = w.strCut(show_str, CHAR_MAX * ROW_MAX);
                    show_str = show_str.Substring(text.text.Length);
                    pos = 0;
                    scene = Scene.TAP;
                    return_show = true;
                }
                else
                {
                    text.text = show_str;
                    pos = 0;
                    scene = Scene.TAP;
                }
                return;
            }
            else if (scene == Scene.TAP)
            {
                gd.seOK();
                ob_okuri.SetActive(false);
                // If more of this line remains, typing resumes from pos 0 on the remainder.
                // Otherwise WAITTEXT waits for more text or for close.
                if (return_show)
                {
                    return_show = false;
                    scene = Scene.SHOW;
                }
                else
                    scene = Scene.WAITTEXT;
                return;
            }
        }

        private void waitText()
        {
            if (scene != Scene.WAITTEXT)
                return;

            // Picks up lines queued during SHOW or TAP, since addText jumps to LOAD only when it
            // is called in WAITTEXT.
            if (list_text.Count > 0)
            {
                scene = Scene.LOAD;
            }
        }

        private void windowOut()
        {
            if (scene != Scene.OUT)
                return;

            // The contents are hidden at once, so only the empty frame shrinks.
            if (text.gameObject.activeSelf)
                text.gameObject.SetActive(false);
            if (ob_okuri.activeSelf)
                ob_okuri.SetActive(false);
            if (ob_face.activeSelf)
                ob_face.SetActive(false);

            windowIn_c += Time.deltaTime;
            // Reuses windowIn_c, so the scale falls from 1 to 0: 0.1 s in gives (0.3 - 0.1) / 0.3,
            // about 0.67.
            ob_window.transform.localScale = Vector3.one * ((windowIn_time - windowIn_c) / windowIn_time);
            if (windowIn_c >= windowIn_time)
            {
                windowIn_c = 0;
                ob_window.SetActive(false);
                scene = Scene.WAIT;
            }
        }


        /// <summary>
        /// Usual flow: WAIT, IN, LOAD, SHOW, TAP, then SHOW again for further pages or WAITTEXT and
        /// LOAD for the next line, and finally OUT through close() and back to WAIT.
        /// </summary>
        public enum Scene
        {
            WAIT,
            IN,
            LOAD,
            SHOW,
            TAP,
            WAITTEXT,
            OUT
        }

        //シマウ関係
        public void button_simau()
        {
            // Each press flips the target, relabels the button and restarts the slide; a press
            // during a slide reverses it toward the other target.
            gd.seSelect();
            simau_on = !simau_on;
            simau_move_on = true;
            if (simau_on)
            {
                text_closeButton.text = ">";
                simau_pos = new Vector3(-769, 0, 0);
            }
            else
            {
                text_closeButton.text = "<";
                simau_pos = Vector3.zero;
            }
        }

        private void simauLoop()
        {
            if (!simau_move_on)
                return;

            // Moves at up to 10000 units per second, so the slide finishes within a few frames; it
            // snaps into place and stops once within one unit.
            rect_main.anchoredPosition = Vector3.MoveTowards(rect_main.anchoredPosition, simau_pos, 10000 * Time.deltaTime);
            if (Vector3.Distance(rect_main.anchoredPosition, simau_pos) < 1)
            {
                rect_main.anchoredPosition = simau_pos;
                simau_move_on = false;
            }
        }
    }
}
