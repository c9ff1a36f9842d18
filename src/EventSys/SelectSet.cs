/*
 * Shows a set of choice buttons from a flat title array and records which one the player tapped. A
 * caller shows the buttons, then polls getTapButtonID until it stops returning -1, and hides them
 * with off.
 */
using UnityEngine;
using UnityEngine.UI;

using Game;

namespace EventSys
{
    public class SelectSet : MonoBehaviour
    {
        GameData gd;

        public Button[] buttons;
        public Text[] texts;

        bool tapOK;
        int tapID = -1;

        // Use this for initialization
        void Start()
        {
            gd = GameObject.Find("GameData").GetComponent<GameData>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void show(string[] titles)
        {
            init(titles);
            this.gameObject.SetActive(true);
        }

        public void off()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// titles is read in pairs, Japanese at even indices and English right after. For example,
        /// five strings give two visible buttons, the last string is ignored, and every button past
        /// the pair count is hidden.
        /// </summary>
        public void init(string[] titles)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (i >= titles.Length / 2)
                {
                    buttons[i].gameObject.SetActive(false);
                    continue;
                }
                buttons[i].gameObject.SetActive(true);
                if (SaveData.isJapanese())
                {
                    texts[i].text = titles[i * 2];
                }
                else
                {
                    texts[i].text = titles[i * 2 + 1];
                }
            }
            tapOK = false;
            tapID = -1;
        }

        public void button(int x)
        {
            gd.seOK();
            tapOK = true;
            tapID = x;
        }

        public int getTapButtonID()
        {
            if (!tapOK) return -1;
            return tapID;
        }
    }
}
