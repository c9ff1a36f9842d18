namespace GameSystem
{
	//ランキング用のデータ
	public class SimpleRankingData
	{
	}
}
