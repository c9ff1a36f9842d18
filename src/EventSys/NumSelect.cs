/*
 * Amount picker that pops in, lets the player step a number between 1 and a given maximum, and
 * pops out on OK or cancel. Its scene field is a small state machine driven from Update: 0 closed,
 * 1 growing, 2 open, 3 shrinking. Callers start it with init, poll isEnd, and then read isCancel
 * and getNum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EventSys
{
    namespace Shop
    {
        public class NumSelect : MonoBehaviour
        {
            GameData gd;

            int num = 1;
            int maxNum = 99;

            public Text text_num;
            public Text text_cap;

            /// <summary>
            /// Starts at 0, so isEnd is true until init sets it to 1.
            /// </summary>
            public int scene;
            /// <summary>
            /// Length in seconds of each grow and shrink animation.
            /// </summary>
            float scene_time = 0.2f;
            float scene_c;

            Transform tra;

            bool cancel;

            // Use this for initialization
            void Start()
            {
                gd = GameObject.Find("GameData").GetComponent<GameData>();
                tra = this.transform;
                // Hidden at zero scale until the grow step runs.
                tra.localScale = Vector3.zero;
                scene_c = 0;
            }

            // Update is called once per frame
            void Update()
            {
                loop();
            }

            public void init(int maxNum, ItemListCtr.Mode mode)
            {
                num = 1;
                upNumShow(num);
                this.maxNum = maxNum;
                scene = 1;
                this.gameObject.SetActive(true);
                cancel = false;
                if (mode == ItemListCtr.Mode.BUY)
                {
                    text_cap.text = SaveData.isJapanese() ? "購入\n個数" : "Buy\nnum";
                }
                else
                {
                    text_cap.text = SaveData.isJapanese() ? "売り\n個数" : "Sell\nnum";
                }
            }

            public bool isEnd()
            {
                return scene == 0;
            }

            public int getNum()
            {
                return num;
            }

            public bool isCancel()
            {
                return cancel;
            }

            void loop()
            {
                sceneIn();
                sceneOut();
            }

            void sceneIn()
            {
                if (scene != 1)
                {
                    return;
                }
                scene_c += Time.deltaTime;
                // Scale rises linearly with time; for example, 0.1 s into 0.2 s gives half size.
                // It is set to exactly one at the end because the last frame can overshoot.
                tra.localScale = Vector3.one * (scene_c / scene_time);
                if (scene_c >= scene_time)
                {
                    tra.localScale = Vector3.one;

                    scene++;
                    scene_c = 0;
                }
            }

            void sceneOut()
            {
                if (scene != 3)
                {
                    return;
                }
                scene_c += Time.deltaTime;
                // Mirrors the grow step. When it finishes, the object is deactivated, which also
                // stops Update until the next init.
                tra.localScale = Vector3.one * ((scene_time - scene_c) / scene_time);
                if (scene_c >= scene_time)
                {
                    tra.localScale = Vector3.zero;

                    scene = 0;
                    scene_c = 0;
                    this.gameObject.SetActive(false);
                }
            }

            void upNumShow(int num)
            {
                text_num.text = string.Empty + num;
            }

            public void button_addNum(int x)
            {
                gd.seSelect();
                num += x;
                // The amount stays between 1 and maxNum; for example, with a maxNum of 4, pressing
                // +10 from 1 gives 4 and -10 gives 1.
                if (num > maxNum)
                {
                    num = maxNum;
                }
                else if (num < 1)
                {
                    num = 1;
                }
                upNumShow(num);
            }

            public void button_ok()
            {
                gd.seOK();
                scene = 3;
            }

            public void button_cancel()
            {
                gd.seCancel();
                // A cancel also plays the shrink animation; the caller sees isEnd only afterwards
                // and then reads the cancel flag.
                scene = 3;
                cancel = true;
            }
        }
    }
}
