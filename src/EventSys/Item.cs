/*
 * Draws one slot of the shop grid. setNormal shows an available good with its name, icon and
 * price, and setLock shows a locked one. Both hook the slot's button so that a click reports the
 * slot's index on the current page back to the list controller. upNormal can be called again to
 * rebuild the label after a sale changes the held count, and onSelect and offSelect toggle the
 * highlight overlay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EventSys
{
    namespace Shop
    {
        /// <summary>
        /// 品物リストのそれぞれの品物
        /// </summary>
        public class Item : MonoBehaviour
        {
            MyWork w;

            public Button button;
            public GameObject ob_normal;
            public Text text_normal_name;
            public Image img_normal_icon;
            public Text text_normal_price;
            public GameObject ob_lock;
            public Text text_lock_name;
            public Image img_lock_icon;
            public Sprite[] sprites_icon;
            public GameObject ob_select;


            /// <summary>
            /// Position within the current page (0 to 15), not in the whole item table.
            /// </summary>
            public int index;

            Game.Item item;
            ItemListCtr.Mode mode;
            ItemDataLib lib;

            // Use this for initialization
            void Start()
            {

            }

            // Update is called once per frame
            void Update()
            {

            }

            /// <summary>
            /// Setup can run on a freshly instantiated slot before its Start has run, so the helper
            /// is created lazily here.
            /// </summary>
            void initTool()
            {
                if (w == null)
                {
                    w = new MyWork();
                }
            }

            public void setNormal(ItemDataLib lib, Game.Item item, MyWork.ClickMethodInt buttonMethod, int localIndex, ItemListCtr.Mode mode)
            {
                initTool();

                this.lib = lib;
                this.item = item;
                this.index = localIndex;
                this.mode = mode;
                //品物ロックされてない時
                ob_normal.SetActive(true);
                ob_lock.SetActive(false);
                //テキストの表示
                upNormal();
                //buttonListener
                w.setButtonClick(button, buttonMethod, index);
            }

            public void upNormal()
            {
                text_normal_name.text = SaveData.isJapanese() ? item.name : item.nameEn;
                text_normal_name.text = "　" + text_normal_name.text + (mode == ItemListCtr.Mode.SELL ? "x" + item.num : string.Empty);
                img_normal_icon.sprite = sprites_icon[(int)item.type];
                // Buying shows the buy price and selling shows the sell price from the item library.
                text_normal_price.text = mode == ItemListCtr.Mode.BUY ? string.Empty + lib.getPrice(item.id) : string.Empty + lib.getPriceSell(item.id);
            }

            public void setLock(ItemDataLib lib, Game.Item item, MyWork.ClickMethodInt buttonMethod, int localIndex)
            {
                initTool();

                this.lib = lib;
                this.item = item;
                this.index = localIndex;
                ob_normal.SetActive(false);
                ob_lock.SetActive(true);
                // A LOCK value of 1 or less shows the real name; larger values hide it behind
                // question marks.
                if (lib.get(item.id, ItemDataLib.Para.LOCK) <= 1)
                {
                    //レベルで解放
                    text_lock_name.text = SaveData.isJapanese() ? item.name : item.nameEn;
                }
                else
                {
                    //品物で解放
                    text_lock_name.text = "?????";
                }
                text_lock_name.text = "　" + text_lock_name.text;
                img_lock_icon.sprite = sprites_icon[(int)item.type];

                //buttonListener
                w.setButtonClick(button, buttonMethod, index);
            }

            public void onSelect()
            {
                ob_select.SetActive(true);
            }

            public void offSelect()
            {
                ob_select.SetActive(false);
            }
        }
    }
}
