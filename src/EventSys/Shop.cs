/*
 * Top-level shop window with a menu to buy, sell or leave. Choosing buy or sell hides the menu and
 * instantiates the list prefab with an ItemListCtr. While that scene runs, each frame checks
 * whether the list has been destroyed and, if so, returns to the menu, which shows it again. init
 * must supply the goods IDs and the shop ID before the player picks buy or sell, because both list
 * modes are built from them.
 */
using UnityEngine;

namespace EventSys
{
    namespace Shop
    {
        /// <summary>
        /// ショップの制御
        /// </summary>
        public class Shop : MonoBehaviour
        {
            GameData gd;
            MyWork w;

            public GameObject ob_menu;

            int shopID;
            /// <summary>
            /// Item IDs of the goods on sale; sell mode also passes them to the list.
            /// </summary>
            int[] buyItems;

            enum Scene
            {
                NONE, MENU, BUY, SELL
            }

            Scene scene;
            Scene nextScene;

            float wait_time;
            float wait_c;
            bool wait_on;

            ItemListCtr iListCtr;

            // Use this for initialization
            void Start()
            {
                w = new MyWork();
                gd = GameObject.Find("GameData").GetComponent<GameData>();
                // The scene starts at NONE, so the menu is shown on the first Update after this
                // request.
                changeScene(Scene.MENU);
            }

            // Update is called once per frame
            void Update()
            {
                // The loop runs before a requested change is applied, so a new scene's init comes
                // after this frame's loop.
                loopScene();
                initScene();

                waitLoop();
            }

            public void init(string[] buyItems, int shopID)
            {
                //string -> int
                int[] intStrings = new int[buyItems.Length];
                for (int i = 0; i < intStrings.Length; i++)
                {
                    // Each entry must be a plain integer, because int.Parse throws otherwise.
                    intStrings[i] = int.Parse(buyItems[i]);
                }

                init(intStrings, shopID);
            }

            public void init(int[] buyItems, int shopID)
            {
                this.buyItems = buyItems;
                this.shopID = shopID;
            }

            void changeScene(Scene scene)
            {
                nextScene = scene;
            }

            void setWait(float time)
            {
                wait_time = time;
                wait_c = 0;
                wait_on = true;
            }

            bool isWaitEnd()
            {
                return !wait_on;
            }

            void waitLoop()
            {
                if (!wait_on) return;
                wait_c += Time.deltaTime;
                if (wait_c >= wait_time) wait_on = false;
            }

            void initScene()
            {
                if (scene == nextScene) return;
                scene = nextScene;

                switch (scene)
                {
                    case Scene.MENU:
                        menuInit();
                        break;
                    case Scene.BUY:
                        buyInit();
                        break;
                    case Scene.SELL:
                        sellInit();
                        break;
                }
            }

            void loopScene()
            {
                switch (scene)
                {
                    case Scene.MENU:
                        menuLoop();
                        break;
                    case Scene.BUY:
                        buyLoop();
                        break;
                    case Scene.SELL:
                        sellLoop();
                        break;
                }
            }

            #region menu

            void menuInit()
            {
                ob_menu.SetActive(true);
            }

            void menuLoop()
            {

            }

            public void button_menu_buy()
            {
                gd.seOK();
                ob_menu.SetActive(false);
                changeScene(Scene.BUY);
            }

            public void button_menu_sell()
            {
                gd.seOK();
                ob_menu.SetActive(false);
                changeScene(Scene.SELL);
            }

            public void button_menu_cancel()
            {
                gd.seOK();
                ob_menu.SetActive(false);
                // Leaving destroys the whole shop object, including any list under it.
                end();
            }

            public void end()
            {
                Destroy(this.gameObject);
            }
            #endregion

            void buyInit()
            {
                // Buying and selling use the same list prefab; only the mode and tables passed to
                // init differ.
                GameObject g = w.loadInstantiate("Prefabs/Event/Buy", this.transform, Vector3.zero);
                g.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                g.SetActive(true);

                iListCtr = g.GetComponent<ItemListCtr>();
                Game.Item[] its = makeBuyItems();
                // Buy mode needs no sell-side table, so null is passed.
                iListCtr.init(its, shopID, ItemListCtr.Mode.BUY, null);
            }

            void buyLoop()
            {
                // Unity reports a destroyed component as null, so this notices when the list has
                // closed itself.
                if (iListCtr == null)
                {
                    changeScene(Scene.MENU);
                }
            }

            Game.Item[] makeBuyItems()
            {
                Game.Item[] its = new Game.Item[buyItems.Length];
                for (int i = 0; i < its.Length; i++)
                {
                    // Builds each display item from the item library by its ID.
                    its[i] = new Game.Item(gd.lib_i, buyItems[i]);
                }
                return its;
            }

            void sellInit()
            {
                GameObject g = w.loadInstantiate("Prefabs/Event/Buy", this.transform, Vector3.zero);
                g.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                g.SetActive(true);

                iListCtr = g.GetComponent<ItemListCtr>();
                Game.Item[] its = makeBuyItems();
                // Sell mode lists what the player holds and passes the shop's goods as the list's
                // sell-side table.
                iListCtr.init(gd.sd.playerData.items.ToArray(), shopID, ItemListCtr.Mode.SELL, its);
            }

            void sellLoop()
            {
                if (iListCtr == null)
                {
                    changeScene(Scene.MENU);
                }
            }
        }
    }
}
