//魔法用のデータ
public class MagicDataLib : MyDataLib
{
    /// <summary>
    /// Column indexes in table order. Battle reads MP, ELEMENT, RANGE, EFFECT and both name
    /// columns.
    /// </summary>
    public enum Para
    {
        ID,				//0			ID
        NAME,			//1			名前
        NAME_EN,		//2			名前
        DESCRIPTION,	//3			説明
        DESCRIPTION_EN,	//4			説明
        MEMO,			//5			メモ

        MP,				//6			MP
        ELEMENT,		//7			属性
        RANGE,			//8			範囲
        DAMAGE,			//9			ダメージ
        EFFECT,			//10		エフェクト
    }
    public MagicDataLib() : base()
    {
        // Loads the spell table once, when the library is built.
        loadT("Data/MagicData");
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
        return getF(id, (int)p);
    }
}
