/*
 * Summary fields shown for a load slot; isNull treats a mapID below 1 as empty.
 */
using UnityEngine;


public class SaveDataShort
{
	//ロード表示用
	public int mapID;
	public float playTime;
	public int lv;
	public int hp;
	public int hpMax;
	public int mp;
	public int mpMax;

	public bool isNull ()
	{
		if (mapID < 1) {
			return true;
		}
		return false;
	}


}
