//すべてのセーブで共通の値
public class CommonSaveData
{
	public SaveDataShort[] sdShort = new SaveDataShort[3];	//ロード表示用の簡易セーブデータ　セーブ枠の数だけ
	public bool[] rEvents = new bool[26];					//達成したイベント　0～GameData.getREventCompNumMax()

	public CommonSaveData()
	{
		// Every slot gets an empty SaveDataShort, so SaveMenu can call isNull on any of the three
		// without a null check.
		for (int i = 0; i < sdShort.Length; i++)
		{
			sdShort[i] = new SaveDataShort();
		}
	}
}
