/*
 * Runs one paged buy or sell list. init receives the goods, builds the first page of slot objects
 * from a template and sets up paging. A first tap on a slot selects it and shows its description,
 * and a second tap on the same slot opens the NumSelect amount picker. Update polls that picker;
 * when it closes without a cancel, gold and items are moved and the result is shown in an info
 * window. Buying checks lock conditions against the amounts already sold to this shop, and closing
 * destroys this object, which the owning Shop watches for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EventSys
{
    namespace Shop
    {
        /// <summary>
        /// 品物リストの制御
        /// </summary>
        public class ItemListCtr : MonoBehaviour
        {
            GameData gd;
            MyWork w;

            public GameObject ob_itemBase;

            public Text text_des;
            public Text text_page;

            public NumSelect numSelect;

            /// <summary>
            /// table
            /// </summary>
            Game.Item[] items;
            /// <summary>
            /// Used only in SELL mode: the shop's buy list, which is checked again after each sale.
            /// </summary>
            Game.Item[] items_sell;
            int shopID;

            /// <summary>
            /// Zero-based current page; pageMax is the last valid page index, not the page count.
            /// </summary>
            int page;

            int pageMax;

            /// <summary>
            /// Holds only the current page's slots, in build order, so each slot's list index
            /// equals its local index.
            /// </summary>
            List<Item> list_buttonItems = new List<Item>();

            public static int PAGE_COL = 4;
            public static int PAGE_ROW = 4;
            public static int PAGE_NUM = PAGE_COL * PAGE_ROW;

            ItemDataLib lib;

            public enum Mode
            {
                BUY, SELL
            }
            Mode mode;

            /// <summary>
            /// Local index of the highlighted slot, or -1 when none; it is reset whenever a page is
            /// rebuilt.
            /// </summary>
            int selectIndex = -1;

            enum Scene
            {
                NONE, ITEMLIST, NUMSELECT
            }
            Scene scene;
            /// <summary>
            /// changeScene only sets nextScene; the switch takes effect in initScene at the end of
            /// the same Update.
            /// </summary>
            Scene nextScene;

            float wait_time;
            float wait_c;
            bool wait_on;

            /// <summary>
            /// The item and slot chosen when the picker opened, kept so the result can be applied
            /// once the picker closes.
            /// </summary>
            Game.Item numselect_item;
            int numselect_buttonLocalIndex = -1;

            // Use this for initialization
            void Start()
            {
                initTool();
                changeScene(Scene.ITEMLIST);
            }

            // Update is called once per frame
            void Update()
            {
                // The current scene's loop runs before a pending change is applied, so a new
                // scene's init runs after this frame's loop and its own loop starts on the next
                // frame.
                loopScene();
                initScene();

                waitLoop();
            }

            void initTool()
            {
                if (gd == null)
                {
                    gd = GameObject.Find("GameData").GetComponent<GameData>();
                    w = new MyWork();
                    lib = gd.lib_i;
                }
            }

            public void init(Game.Item[] items, int shopID, Mode mode, Game.Item[] items_sell)
            {
                initTool();

                this.items = items;
                this.items_sell = items_sell;
                this.shopID = shopID;
                this.mode = mode;

                page = 0;
                // pageMax is the last page index. With 16 goods, 16/16 = 1, the exact multiple
                // drops it to 0 and the label reads "1/1"; with 17 goods it stays 1 and the label
                // reads "1/2".
                pageMax = items.Length / PAGE_NUM;
                if (items.Length % PAGE_NUM == 0)
                {
                    pageMax--;
                }

                upItemList(page);
                upPageShow(page);
            }

            void upItemList(int page)
            {
                //既に出てる品物は消す
                Transform[] ts = ob_itemBase.transform.parent.GetComponentsInChildren<Transform>();
                // Everything found under the container except the template and the container
                // itself is destroyed. Instantiated copies carry a "(Clone)" suffix, so old slots
                // never match these names.
                foreach (Transform t in ts)
                {
                    if (t.name.Equals("ShopItemBase") || t.name.Equals("Items"))
                    {
                        continue;
                    }
                    Destroy(t.gameObject);
                }
                list_buttonItems.Clear();

                // Fills each row column by column and stops at the first index past the table or
                // with an id of 0 or below, so goods after such an entry on this page are not
                // shown.
                for (int j = 0; j < PAGE_ROW; j++)
                {
                    bool br = false;
                    for (int i = 0; i < PAGE_COL; i++)
                    {
                        int localIndex = j * PAGE_COL + i;
                        int index = page * PAGE_NUM + localIndex;
                        if (index >= items.Length || items.Length == 0 || items[index].id <= 0)
                        {
                            br = true;
                            break;
                        }
                        GameObject g = Instantiate(ob_itemBase);
                        g.transform.SetParent(ob_itemBase.transform.parent);
                        g.transform.localScale = Vector3.one;
                        RectTransform rect = ob_itemBase.GetComponent<RectTransform>();
                        Vector3 pos = rect.anchoredPosition;
                        // Slots are offset from the template by 200 units per column and 80 per
                        // row; for example, local index 5 (row 1, column 1) sits 200 right and 80
                        // down.
                        pos.x += 200 * i;
                        pos.y -= 80 * j;
                        g.GetComponent<RectTransform>().anchoredPosition = pos;

                        Item item = g.GetComponent<Item>();
                        Game.Item tableItem = items[index];
                        if (isUnlock(tableItem))
                        {
                            item.setNormal(lib, tableItem, new MyWork.ClickMethodInt(button_item), localIndex, mode);
                        }
                        else
                        {
                            item.setLock(lib, tableItem, new MyWork.ClickMethodInt(button_item), localIndex);
                        }

                        g.SetActive(true);

                        list_buttonItems.Add(item);
                    }
                    if (br)
                    {
                        break;
                    }
                }

                // A rebuilt page starts with nothing selected.
                selectIndex = -1;
            }

            /// <summary>
            /// 指定した品物が開放されているか判定
            /// </summary>
            public bool isUnlock(Game.Item item)
            {
                // Everything the player holds may be sold; lock rules apply only to the shop's goods.
                if (mode == Mode.SELL && System.Array.IndexOf(items_sell, item) < 0)
                {
                    return true;
                }
                SellItemData data = gd.getShopSellItemData(shopID);

                //ロックの判定
                bool unlock = true;
                // Up to three conditions sit in library columns 10/11, 12/13 and 14/15 as (needed
                // item id, amount sold). A type below 1 ends the list, so a good with no
                // conditions is unlocked. For example, 10 = 5 and 11 = 3 require at least 3 of
                // item 5 sold to this shop, and every listed condition must hold.
                for (int i = 0; i < 3; i++)
                {
                    int needType = lib.get(item.id, (int)ItemDataLib.Para.JOKEN_ITEM1 + i * 2);
                    int needNum = lib.get(item.id, (int)ItemDataLib.Para.JOKEN_NUM1 + i * 2);
                    if (needType < 1)
                    {
                        break;
                    }
                    if (!data.isNumOK(needType, needNum))
                    {
                        unlock = false;
                        break;
                    }
                }
                return unlock;
            }

            /// <summary>
            /// アイテムボタン
            /// </summary>
            public void button_item(int localIndex)
            {
                Game.Item tableItem = getItemByLocalIndex(localIndex);

                // A first tap on a slot only selects it and shows its description. The picker
                // opens only on a second tap of the same slot, and only for an unlocked good.
                if (!isSelect(localIndex))
                {
                    gd.seSelect();
                    select(localIndex);
                    upDescription(tableItem);
                    return;
                }

                if (isUnlock(tableItem))
                {
                    //品物ロックされてない時
                    int haveitemNum = gd.sd.playerData.getItemNum(tableItem);
                    // Buying is refused when the held count is already at the maximum, and selling
                    // is refused when nothing is held.
                    if (mode == Mode.BUY && haveitemNum >= Game.Item.ITEM_NUM_MAX)
                    {
                        gd.seCancel();
                        return;
                    }

                    if (mode == Mode.SELL && haveitemNum < 1)
                    {
                        gd.seCancel();
                        return;
                    }

                    //買えるか
                    int num_howMach = gd.getGold() / lib.getPrice(tableItem.id);
                    if (mode == Mode.BUY && num_howMach < 1)
                    {
                        gd.seCancel();
                        return;
                    }

                    int num_space = Game.Item.ITEM_NUM_MAX - haveitemNum;
                    if (num_howMach > num_space)
                    {
                        num_howMach = num_space;
                    }

                    //個数選択開始
                    gd.seOK();
                    // The picker's maximum is the affordable amount when buying and the held count
                    // when selling. init resets the picker's scene to 1, so isEnd stays false
                    // until it closes.
                    numSelect.init(mode == Mode.BUY ? num_howMach : haveitemNum, mode);
                    numselect_item = tableItem;
                    numselect_buttonLocalIndex = localIndex;
                    changeScene(Scene.NUMSELECT);
                }
            }

            Game.Item getItemByLocalIndex(int localIndex)
            {
                // Maps a slot on the current page to its table entry; for example, page 1 slot 3
                // is items[19].
                return items[page * PAGE_NUM + localIndex];
            }

            bool isSelect(int index)
            {
                return index == selectIndex;
            }

            void select(int index)
            {
                if (selectIndex >= 0)
                {
                    // Clears the old highlight before moving it, since selectIndex indexes
                    // list_buttonItems.
                    list_buttonItems[selectIndex].offSelect();
                }
                selectIndex = index;
                list_buttonItems[selectIndex].onSelect();
            }

            void upDescription(Game.Item item)
            {
                SellItemData data = gd.getShopSellItemData(shopID);

                if (!isUnlock(item))
                //ロックされている場合
                {
                    string des = string.Empty;
                    // The locked description lists each condition as a name and a remaining count.
                    // NAMEandJOKEN and QandJOKEN show the needed item's name, QandQ shows question
                    // marks, and other types leave the name blank.
                    ItemDataLib.LockType lockType = (ItemDataLib.LockType)lib.get(item.id, ItemDataLib.Para.LOCK);
                    for (int i = 0; i < 3; i++)
                    {
                        string name = string.Empty;
                        int needNum = 0;
                        int needType = lib.get(item.id, (int)ItemDataLib.Para.JOKEN_ITEM1 + i * 2);
                        if (needType < 1)
                        {
                            break;
                        }
                        if (lockType == ItemDataLib.LockType.NAMEandJOKEN ||
                        lockType == ItemDataLib.LockType.QandJOKEN)
                        {
                            name = SaveData.isJapanese() ? lib.getS(needType, ItemDataLib.Para.NAME) : lib.getS(needType, ItemDataLib.Para.NAME_EN);
                        }
                        else if (lockType == ItemDataLib.LockType.QandQ)
                        {
                            name = "?????";
                        }
                        // The remaining amount is the required amount minus the amount already
                        // sold here, floored at 0; for example, needing 3 with 1 sold gives "x2".
                        needNum = lib.get(item.id, (int)ItemDataLib.Para.JOKEN_NUM1 + i * 2) - data.getItemNum(needType);
                        if (needNum < 0)
                        {
                            needNum = 0;
                        }

                        des += name + "x" + needNum + " ";
                    }

                    if (SaveData.isJapanese())
                    {
                        des += "を売ると販売開始";
                    }
                    else
                    {
                        des += "Sales start to be selling these";
                    }

                    text_des.text = des;
                    return;
                }

                text_des.text = SaveData.isJapanese() ? lib.getS(item.id, ItemDataLib.Para.DESCRIPTION) : lib.getS(item.id, ItemDataLib.Para.DESCRIPTION_EN);
            }

            void upPageShow(int page)
            {
                // The page is shown one-based; for example, page 0 with a pageMax of 2 reads
                // "1/3".
                text_page.text = string.Empty + (page + 1) + "/" + (pageMax + 1);
            }

            public void button_back()
            {
                if (page > 0)
                {
                    gd.seOK();
                    page--;
                    upItemList(page);
                    upPageShow(page);
                }
            }

            public void button_next()
            {
                // A next page exists while goods remain past the current page's 16 slots.
                if (items.Length > PAGE_NUM * (page + 1))
                {
                    gd.seOK();
                    page++;
                    upItemList(page);
                    upPageShow(page);
                }
            }

            public void button_cancel()
            {
                gd.seCancel();
                end();
            }

            /// <summary>
            /// 終了
            /// </summary>
            void end()
            {
                // The owning Shop sees this component become null after destruction and returns to
                // its menu.
                Destroy(this.gameObject);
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
                    case Scene.ITEMLIST:
                        itemlistInit();
                        break;
                    case Scene.NUMSELECT:
                        numselectInit();
                        break;
                }
            }

            void loopScene()
            {
                switch (scene)
                {
                    case Scene.ITEMLIST:
                        itemlistLoop();
                        break;
                    case Scene.NUMSELECT:
                        numselectLoop();
                        break;
                }
            }

            void itemlistInit()
            {

            }

            void itemlistLoop()
            {

            }

            void numselectInit()
            {

            }

            void numselectLoop()
            {
                if (numSelect.isEnd())
                {
                    // The list scene is requested as soon as the picker ends, even on a cancel, so
                    // the player is back on the list either way.
                    changeScene(Scene.ITEMLIST);
                    if (numSelect.isCancel())
                    {
                        return;
                    }
                    int num = numSelect.getNum();
                    if (mode == Mode.BUY)
                    {
                        //単価を引かせる
                        gd.addGold(-num * lib.getPrice(numselect_item.id));
                        //プレイヤーに品物追加
                        gd.sd.playerData.addItem(numselect_item, num);

                        Game.GameCtr.infoWindow("" + numselect_item.name + "x" + num + "を買った！",
                            "Bought " + num + " " + numselect_item.nameEn + "!");
                    }
                    else
                    {
                        //金額を増やす
                        gd.addGold(num * lib.getPriceSell(numselect_item.id));
                        //ｲﾍﾞﾝﾄ渡し前の品物を減らす
                        gd.sd.playerData.useItem(numselect_item, num);

                        //表示の更新
                        list_buttonItems[numselect_buttonLocalIndex].upNormal();
                        //ロックされてる数を数える
                        List<Game.Item> locked_old = new List<Game.Item>();
                        foreach (Game.Item item_this in items_sell)
                        {
                            if (!isUnlock(item_this))
                            {
                                locked_old.Add(item_this);
                            }
                        }
                        //売却した品物の売却数を増やす
                        SellItemData shopSellItemData = gd.getShopSellItemData(shopID);
                        // Sales are counted per shop ID and feed the lock conditions that isUnlock
                        // checks.
                        shopSellItemData.addItem(numselect_item.id, num);

                        //解除された品物を数える
                        List<Game.Item> unlock = new List<Game.Item>();
                        foreach (Game.Item item in locked_old)
                        {
                            if (isUnlock(item))
                            {
                                unlock.Add(item);
                            }
                        }

                        //情報ウィンドウ
                        string sj = string.Empty;
                        string en = string.Empty;
                        //最大2件表示
                        int loopCount = 0;
                        // At most two added-item lines go into the message, each ending with a
                        // newline.
                        foreach (Game.Item item in unlock)
                        {
                            sj += item.name + "が品物に追加された！";
                            en += "Add new item! " + item.nameEn;
                            sj += "\n";
                            en += "\n";
                            loopCount++;
                            if (loopCount >= 2)
                            {
                                break;
                            }
                        }
                        // The sale line comes first, followed by any added-item lines; the English
                        // text is built in parallel as infoWindow's second argument.
                        sj = "" + numselect_item.name + "x" + num + "を売った！\n" + sj;
                        en = "Sold " + num + " " + numselect_item.nameEn + "!\n" + en;

                        Game.GameCtr.infoWindow(sj, en);
                    }
                }
            }
        }
    }
}
