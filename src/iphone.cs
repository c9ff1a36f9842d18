/*
 * Wraps native functions linked into the iOS build through __Internal imports for showing ads and
 * a medal shop. MedalShop passes the language as 0 or 1 and joins the ids with commas, so
 * {"a","b"} becomes "a,b".
 */
using System.Runtime.InteropServices;

public class iPhone
{
	//広告を表示
	[DllImport("__Internal")]
	private static extern void admob (string idd);
	//メダルあつめ
	[DllImport("__Internal")]
	private static extern void medalShop (int b,string ids);
	//メダルあつめ終了チェック
	[DllImport("__Internal")]
	private static extern int medalShopIsEnd ();

	public static void Admob (string idd)
	{
		admob (idd);
	}

	public static void MedalShop (bool englishh,string[] ids)
	{
		int b=0;//0は日本1は英語
		if (englishh) {
			b = 1;
		}
		string wk=string.Empty;
		for (int i=0; i<ids.GetLength(0); i++) { 
			wk +=ids[i];
			if (i<ids.GetLength(0)-1) {
				wk+=",";
			}			
		}
		medalShop (b,wk);
	}

	public static int MedalShopIsEnd ()
	{
		return medalShopIsEnd ();
	}

}
