/*
 * Holds the scene objects that an event script works with, all set in the Inspector. On Start it
 * copies the map's event placement into eventP when a map is assigned, so eventP stays unset
 * without one.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;

namespace EventSys
{
    /// <summary>
    /// scriptCtrに送るデータ
    /// </summary>
    public class ScriptCtrData : MonoBehaviour
    {
        [HideInInspector]
        public EventPlacement eventP;

        public TextSys textSys;
        public Map.Map map;
        public MapChara player;
        public CameraCtr cameraCtr;
        public Canvas canvas;
        public Transform efLayer;
        public MyGold myGold;
        public SelectSet selectSet;
        public Image img_illust;
        public Button button_menu;

        // Use this for initialization
        void Start()
        {
            //eventP読み込み
            if (map != null)
            {
                eventP = map.eventP;
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
