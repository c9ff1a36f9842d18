/*
 * Holds one inventory entry: an ID, a stack count kept between 0 and 99, and a name and type
 * copied from ItemDataLib when built from an ID. The sell price is looked up in the library at
 * call time, so only items made with the library constructor can compute it.
 */
using UnityEngine;
using Map;

namespace Game
{
    public class Item
    {
        public enum Type
        {
            NONE,RECOVER, EQUIP_WEPON, EQUIP_SHIELD, EQUIP_SUB,EQUIP_MAGIC, MATERIAL,EVENT
        }

        public string name = string.Empty;
        public string nameEn = string.Empty;
        public int id;
        public int num;
        public Type type;
        public static int ITEM_NUM_MAX = 99;

        private ItemDataLib lib;

        public Item()
        {

        }

        public Item(ItemDataLib lib,int itemID)
        {
            this.id = itemID;
            this.lib = lib;
            name = lib.getS(id, ItemDataLib.Para.NAME);
            nameEn = lib.getS(id, ItemDataLib.Para.NAME_EN);
            type = (Type)(lib.get(id, ItemDataLib.Para.TYPE));
            num = 1;
        }

        public static bool isEquipItem(Item item)
        {
            // Relies on enum order: EQUIP_WEPON through EQUIP_MAGIC are the four equipment types.
            if ((int)item.type >= (int)Type.EQUIP_WEPON &&
              (int)item.type <= (int)Type.EQUIP_MAGIC)
                return true;
            return false;
            
          }

        //アイテムの番号が0だった時に作られるクラス。
        public bool isNull()
        {
            return id == 0;
        }

        public void addNum(int x)
        {
            // Clamps after adding, so 95 plus 10 gives 99 and 3 minus 5 gives 0.
            num += x;
            if (num > ITEM_NUM_MAX)
                num = ITEM_NUM_MAX;
            if (num < 0)
                num = 0;
        }

        public int getNum()
        {
            return num;
        }

        //売却値
        public int calcSellPrice()
        {
            // Integer halving, so a price of 15 sells for 7.
            return lib.get(id, ItemDataLib.Para.PRICE) / 2;
        }

        public string getName()
        {
            if (SaveData.isJapanese())
                return name;
            return nameEn;
        }
    }
}
