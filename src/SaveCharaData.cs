/*
 * Copies a Chara for saving and back again when loading, and carries the local X and Z position
 * both ways besides what setChara copies.
 */
using Map;

//セーブ用のキャラデータ　リンクを切ったMap.Charaのコピー
public class SaveCharaData : Chara
{
	//セーブ時
	public new void setChara(Chara c)
	{
		// Because this setChara hides the base one instead of overriding it, the position copy
		// runs only when the call is made through a SaveCharaData reference.
		base.setChara(c);
		localPosX = c.localPosX;
		localPosZ = c.localPosZ;
	}

	//ロード時
	public void toChara(Chara c)
	{
		c.setChara(this);
		c.localPosX = localPosX;
		c.localPosZ = localPosZ;
	}
}
