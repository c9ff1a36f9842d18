//エネミー用のデータ
public class EnemyDataLib : MyDataLib
{
    /// <summary>
    /// Each member's integer value is the column index passed to the base getters, so members must
    /// stay in the table's column order.
    /// </summary>
    public enum Para
    {
        ID,				//0			ID
        NAME,			//1			名前
        NAME_EN,		//2			名前英語
        MEMO,			//3			メモ

        IMG_ID,			//4			リソースの画像ID
        IMG_SIZE,		//5			画像サイズ

        AREA,			//6			出現エリア　または　イベントの実行タイプ
        LV,				//7			レベル

        AREA_EQUIP,			//8			出現エリア2　装備
        AREA_EQUIP_SECRET,	//9			出現エリア3　装備シークレット

        STRONG,			//10		強さ
        HP,				//11		HP
        POWER,			//12		力
        GUARD,			//13		防御
        TRACK,			//14		追跡
        TRACK_RANGE,	//15		追跡範囲　9以下なら追跡しない
        ATTACK_TIME,	//16		攻撃間隔　秒
        ATTACK_RANGE,	//17		攻撃距離
        BOSS,			//18		ボスか否か　イライラで敵が逃げて行かない

        WEAK_WEPON,		//19		弱武器ID
        ATTACK_ELEMENT,	//20		攻撃属性
        GUARD_ELEMENT,	//21		防御属性

        ITEM,			//22		所持アイテム
        ITEM_PER,		//23		アイテムドロップ率
    }

    //Data/EnemyData
    public EnemyDataLib() : base()
    {
        // Loads the whole enemy table once, through the base loadT, when the library is built.
        loadT("Data/EnemyData");
    }

    public string getS(int id, Para p)
    {
        return getS(id, (int)p);
    }
    /// <summary>
    /// Typed wrappers that cast the column enum to its index and forward to the base getters.
    /// </summary>
    public int get(int id, Para p)
    {
        return get(id, (int)p);
    }
    public float getF(int id, Para p)
    {
        return getF(id, (int)p);
    }

    /// <summary>
    /// The element columns are stored as integers and are converted through
    /// ItemDataLib.parseElement.
    /// </summary>
    public ItemDataLib.Element getAttackElement(int id)
    {
        return ItemDataLib.parseElement(get(id, Para.ATTACK_ELEMENT));
    }
    public ItemDataLib.Element getGuardElement(int id)
    {
        return ItemDataLib.parseElement(get(id, Para.GUARD_ELEMENT));
    }
}
