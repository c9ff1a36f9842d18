/*
 * Loads item rows from the Data/ItemData resource through MyDataLib, gives access to them by
 * column enums instead of raw indices, and adds the element affinity rules. Para members are cast
 * to column positions, so their order has to follow the data's columns.
 */
using UnityEngine;


    public class ItemDataLib : MyDataLib
    {
        public enum Para
        {
            ID,
            NAME, NAME_EN, DESCRIPTION, DESCRIPTION_EN, MEMO,
            PRICE, PRICE_AREA, PRICE_ENCOUNT,
            LOCK,
            JOKEN_ITEM1, JOKEN_NUM1, JOKEN_ITEM2, JOKEN_NUM2, JOKEN_ITEM3, JOKEN_NUM3,
            TYPE, HP, MP, POWER, GUARD, ATTACKSPEED, ELEMENT_ATTACK, ELEMENT_GUARD,
            ABILITY, MAGIC,
            RECOVER_HP,
            RECOVER_MP,
            RESURECTION,
            EQUIP_AREA, EQUIP_SECRET_LV
        }

        public enum Element
        {
            NONE, FIRE, WATER, THUNDER, GREEN, FLAME, ZERO, ICE
        }

        public enum LockType
        {
            NONE, NAMEandJOKEN, QandJOKEN, QandQ, NODISPLAYED
        }

        public ItemDataLib()
        {
            loadT("Data/ItemData");
        }

        public string getS(int id, Para p)
        {
            return getS(id, (int)p);
        }

        public int get(int id, Para p)
        {
            return get(id, (int)p);
        }

        public float getF(int id, Para p)
        {
            // float.Parse throws when the cell is not a number.
            return float.Parse(getS(id, p));
        }

        public int getPrice(int id)
        {
            // The buy price is computed by GameData.getItemGold from the area and encounter
            // columns, not read from PRICE; getPriceSell halves it with integer division.
            return GameData.getItemGold(get(id, Para.PRICE_AREA), get(id, Para.PRICE_ENCOUNT));
        }

        public int getPriceSell(int id)
        {
            return getPrice(id) / 2;
        }

        public Element getAttackElement(int id)
        {
            return parseElement(get(id, Para.ELEMENT_ATTACK));
        }

        public Element getGuardElement(int id)
        {
            return parseElement(get(id, Para.ELEMENT_GUARD));
        }

        public static MapChara.DamageType checkWeakElement(Element attackElement, Element guardElement)
        {


            // Table rows are the attacking element and columns the defending one, both in Element
            // order, and NONE on either side always gives NORMAL. FIRE attacking GREEN reads row
            // 1, column 4, which is BIG. The table is rebuilt on every call.
            MapChara.DamageType n = MapChara.DamageType.NORMAL;
            MapChara.DamageType b = MapChara.DamageType.BIG;
            MapChara.DamageType s = MapChara.DamageType.SMALL;

            //攻撃した属性と守る属性の一致をとって ダメージ量を[小さい・普通・大きい]で見る
            MapChara.DamageType[,] weakList = new MapChara.DamageType[8, 8]{
                {n,n,n,n,n,n,n,n},//無
                {n,n,s,s,b,s,s,s},//炎
                {n,b,n,n,s,s,s,n},//水
                {n,n,b,n,s,n,n,n},//雷
                {n,s,b,b,n,s,n,n},
                {n,n,n,n,b,s,s,b},
                {n,b,n,n,n,b,n,n},
                {n,b,n,n,n,s,n,n}};//氷
            // Element values outside 0 to 7 throw IndexOutOfRangeException here.
            return weakList[(int)attackElement, (int)guardElement];
        }

        public static bool isWeakElement(Element attackElement, Element guardElement)
        {
            // Only BIG counts as weak; SMALL and NORMAL both give false.
            return checkWeakElement(attackElement, guardElement) == MapChara.DamageType.BIG;
        }
       
        //FIRE, WATER, THUNDER, GREEN, FLAME, ZERO, ICE
        public static Element parseElement(int x)
        {
            // Plain cast with no range check, so an unknown number stays an undefined Element.
            return (Element)x;
        }


    }
