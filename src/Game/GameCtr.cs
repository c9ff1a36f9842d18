/*
 * Switches the in-game mode between normal play, scripted events, the menu and game over.
 * changeScene only records nextScene; the next Update applies it in initScene and runs that mode's
 * init once, and from the following frame loopScene runs the mode's per-frame loop. scene and
 * nextScene are static, so any code can request or query a mode without a reference. Event and
 * menu modes freeze enemies through MapChara.stopAllEnemy and release them when they end.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using EventSys;

namespace Game
{
    public class GameCtr : MonoBehaviour
    {
        private GameData gd;
        private MyWork w;

        /// <summary>
        /// Seconds of normal play between automatic combo decreases.
        /// </summary>
        private const float DOWNCOMBO_BYTIME = 8f;

        // Use this for initialization
        void Start()
        {
            gd = GameObject.Find("GameData").GetComponent<GameData>();
            w = new MyWork();

            // On Android, fog and two camera effects are turned off; the main camera must carry
            // both Bloom and DepthOfField.
            if (Application.platform == RuntimePlatform.Android)
            {
                RenderSettings.fog = false;
                Camera.main.gameObject.GetComponent<Bloom>().enabled = false;
                Camera.main.gameObject.GetComponent<DepthOfField>().enabled = false;

            }

            // Only requests the mode; normalInit runs on the first Update.
            changeScene(Scene.NORMAL);
        }

        // Update is called once per frame
        void Update()
        {
            // Loop runs before init, so a newly entered mode's loop first runs on the frame after
            // its init.
            loopScene();
            initScene();

            waitLoop();
        }

        private void OnLevelWasLoaded(int level)
        {
        }

        public enum Scene
        {
            NONE,
            NORMAL,EVENT, MENU,OVER
        }

        /// <summary>
        /// Static, so the mode is shared by every GameCtr and outlives any one instance.
        /// </summary>
        private static Scene scene = Scene.NONE;
        private static Scene nextScene;

        public static void changeScene(Scene scene)
        {
            // Several requests in one frame keep only the last. Asking for the current mode does
            // nothing.
            nextScene = scene;
        }

        public static bool isScene(Scene scene)
        {
            return GameCtr.scene == scene;
        }

        //待機処理
        private float wait_time;
        private float wait_c;
        private bool wait_on = false;

        /// <summary>
        /// Timer helper: setWait starts it, waitLoop adds deltaTime each frame, and isWaitEnd
        /// becomes true once elapsed time reaches wait_time.
        /// </summary>
        private void setWait(float time)
        {
            wait_time = time;
            wait_c = 0;
            wait_on = true;
        }

        private bool isWaitEnd()
        {
            return !wait_on;
        }

        private void waitLoop()
        {
            if (!wait_on)
                return;
            wait_c += Time.deltaTime;
            if (wait_c >= wait_time)
                wait_on = false;
        }

        private void initScene()
        {
            // This guard makes each init run once per change.
            if (scene == nextScene)
                return;
            scene = nextScene;
            switch (scene)
            {
                case Scene.NORMAL:
                    normalInit();
                    break;
                case Scene.EVENT:
                    eventInit();
                    break;

                case Scene.MENU:
                    menuInit();
                    break;
                case Scene.OVER:
                    overInit();
                    break;
                default:
                    break;

            }
        }

        private void loopScene()
        {
            switch (scene)
            {
                case Scene.NORMAL:
                    normalLoop();
                    break;
                case Scene.EVENT:
                    eventLoop();
                    break;
                case Scene.MENU:
                    menuLoop();
                    break;
                case Scene.OVER:
                    overLoop();
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Grows only while normalLoop runs, so time spent in an event, the menu or game over does
        /// not count.
        /// </summary>
        private float downComboByTime_c;

        private void normalInit()
        {

        }

        private void normalLoop()
        {
            downComboByTime();
        }

        private void downComboByTime()
        {
            downComboByTime_c += Time.deltaTime;
            // Every 8 seconds of normal play, gd.useCombo and CommandGauge.upValue are called once
            // each. The counter resets to zero, dropping any excess.
            if (downComboByTime_c >= DOWNCOMBO_BYTIME)
            {
                downComboByTime_c = 0;
                gd.useCombo();

                CommandGauge.upValue();
            }
        }


        //イベント
        public ScriptCtr scriptCtr;

        private void eventInit()
        {
            MapChara.stopAllEnemy(true);
        }

        private void eventLoop()
        {
            // The event ends when scriptCtr reports its end; enemies resume and play returns to
            // normal.
            if (scriptCtr.isEnd())
            {
                MapChara.stopAllEnemy(false);
                changeScene(Scene.NORMAL);
            }
        }


        //メニュー
        public Canvas canvas;
        private GameObject ob_menu;
        private void menuInit()
        {
            MapChara.stopAllEnemy(true);
            // The menu prefab goes under canvas, and the handle is kept to detect when the menu
            // closes.
            ob_menu = w.loadInstantiateRect("Prefabs/Menu/Menu", canvas.transform, Vector3.zero);
        }

        private void menuLoop()
        {
            // Unity reports a destroyed object as null, so destroying the menu object from
            // elsewhere ends menu mode.
            if (ob_menu == null)
            {
                MapChara.stopAllEnemy(false);
                changeScene(Scene.NORMAL);
            }
        }

        public void button_menu()
        {
            // The menu opens only from normal play.
            if (scene != Scene.NORMAL)
                return;
            gd.seOK();
            changeScene(Scene.MENU);
        }

        //ゲームオーバー
        public GameObject ob_over;

        private void overInit()
        {
            ob_over.SetActive(true);
            gd.s.bgm("sound/bgm/Game/over");
            // Sets a two-second lock on button_over, which overLoop counts down.
            over_c = 2;
        }

        private float over_c;
        private void overLoop()
        {
            over_c -= Time.deltaTime;
        }

        public void button_over()
        {
            // Ignored until the lock reaches zero or below; after that the music stops and the
            // Title scene loads.
            if (over_c > 0)
                return;
            gd.seOK();
            gd.s.bgmStop();
            Application.LoadLevel("Title");
        }

        //セーブ後に出現する画面
        public static void infoWindow(string text, string textEn)
        {
            // The scene needs a CanvasTop object with a LayerInfo child; the window is created
            // there and centred.
            Transform canvas = GameObject.Find("CanvasTop").transform.FindChild("LayerInfo");
            MyWork w = new MyWork();
            GameObject ob = w.loadInstantiate("Prefabs/Info", canvas, Vector3.zero);
            ob.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            InfoWindow script = ob.GetComponent<InfoWindow>();
            // Picks the Japanese or English text from the saved language setting and passes the
            // window GameData for its sounds.
            script.init(SaveData.isJapanese() ? text : textEn, GameObject.Find("GameData").GetComponent<GameData>());
            ob.SetActive(true);

        }

    }
}
