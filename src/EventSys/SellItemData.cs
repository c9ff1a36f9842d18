/*
 * Keeps one running total of units sold per item ID. addItem merges repeated IDs into the same
 * entry, so isNumOK and getItemNum can stop at the first match. IDs that were never sold count as
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EventSys
{
    namespace Shop
    {
        /// <summary>
        /// 売った品物のdata データはゲーム中のみ残る
        /// </summary>
        public class SellItemData
        {
            public List<Item> items = new List<Item>();

            public class Item
            {
                public int id;
                public int num;

                public Item()
                {
                }

                public Item(int id)
                {
                    this.id = id;
                    // An entry made from an ID alone starts at one unit.
                    num = 1;
                }

                public Item(int id, int num)
                {
                    this.id = id;
                    this.num = num;
                }

                /// <summary>
                /// nullか
                /// </summary>
                public bool isNull()
                {
                    // An ID of 0 marks an empty entry.
                    return id == 0;
                }
            }

            public void addItem(int itemID, int num)
            {
                foreach (Item item in items)
                {
                    if (item.id == itemID)
                    {
                        // For example, addItem(5, 2) followed by addItem(5, 3) leaves one entry
                        // holding 5.
                        item.num += num;
                        return;
                    }
                }
                items.Add(new Item(itemID, num));
            }

            /// <summary>
            /// 指定個数以上売ったことがあるか
            /// </summary>
            public bool isNumOK(int itemID, int num)
            {
                foreach (Item item in items)
                {
                    if (item.id == itemID)
                    {
                        // With 5 recorded, asking for 5 returns true and asking for 6 returns
                        // false; an unknown ID returns false.
                        if (item.num >= num)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                return false;
            }

            /// <summary>
            /// 指定アイテムを売った総数を返す
            /// </summary>
            public int getItemNum(int itemID)
            {
                foreach (Item item in items)
                {
                    if (item.id == itemID)
                    {
                        return item.num;
                    }
                }
                // The unlock text subtracts this from the required amount, so 0 leaves the full
                // amount still needed.
                return 0;
            }
        }
    }
}
