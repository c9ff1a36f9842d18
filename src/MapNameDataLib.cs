//マップ名用のデータ
public class MapNameDataLib : MyDataLib
{
	public enum Para
	{
		ID,				//0			マップID
		NAME,			//1			名前
		NAME_EN,		//2			名前英語
		BGM,			//3			BGMのファイル名
		POS_X,			//4			地名を出す場所 X（START_MAP_Xと同じ向き）　無しなら-1
		POS_Y,			//5			地名を出す場所 Y（START_MAP_Yと同じ向き）　無しなら-1
	}

	//Data/MapNameData
	public MapNameDataLib() : base()
	{
		loadT("Data/MapNameData");
	}

	public string getS(int id, Para p)
	{
		return getS(id, (int)p);
	}
	public int get(int id, Para p)
	{
		return get(id, (int)p);
	}

	//その場所に出す地名　無ければnull
	public string getNameByPos(int x, int y)
	{
		for (int i = 0; i < data.GetLength(0); i++)
		{
			// Rows whose POS_X is -1 never match, because x must be 0 or more; the first row at
			// that position wins.
			if (x >= 0 && getIndex(i, (int)Para.POS_X) == x && getIndex(i, (int)Para.POS_Y) == y)
			{
				// The name comes in Japanese or English according to SaveData.isJapanese.
				return getSindex(i, SaveData.isJapanese() ? (int)Para.NAME : (int)Para.NAME_EN);
			}
		}
		return null;
	}
}
