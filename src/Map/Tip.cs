/*
 * Removes a ground or overlay tile once the player's tile position is more than half of
 * Map.MAPTIPDEL_RANGE away on either axis, and clears that cell in the map. setInit must run
 * before the first Update, because Update reads the player.
 */
using UnityEngine;

namespace Map
{
	//地面のタイル　プレイヤーから離れたら消える
	public class Tip : MonoBehaviour
	{
		public enum Type
		{
			JIMEN,		//地面
			JIMENUE		//地面の上
		}

		Chara player;
		int x;
		int y;

		public void setInit(Chara player, int x, int y, Type type)
		{
			this.player = player;
			this.x = x;
			this.y = y;
		}

		void Update()
		{
			// For example, with a range of 9, integer division gives 4, so a tile goes once the
			// player is 5 tiles away.
			if (Mathf.Abs(player.tipPosX - x) > Map.MAPTIPDEL_RANGE / 2 || Mathf.Abs(player.tipPosY - y) > Map.MAPTIPDEL_RANGE / 2)
			{
				//地面と上は同じマスなのでどちらもマスを空ける　近づいたら作り直す
				Map.offMapTipAri(x, y);
				Destroy(gameObject);
			}
		}
	}
}
