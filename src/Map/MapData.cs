/*
 * Records one map's saved state: the IDs of events that are gone, kept without duplicates because
 * setEventDead checks first, and a count of inn stays. Reviving an ID that is not listed changes
 * nothing.
 */
using System.Collections.Generic;

namespace Map
{
	//マップごとのセーブデータ
	public class MapData
	{
		public List<int> deadEvents = new List<int>();	//消えたイベントID
		public int innNum;								//宿屋に泊まった回数

		public bool isEventDead(int eventID)
		{
			return deadEvents.Contains(eventID);
		}

		public void setEventDead(int eventID)
		{
			if (!deadEvents.Contains(eventID))
			{
				deadEvents.Add(eventID);
			}
		}

		public void setEventRevive(int eventID)
		{
			deadEvents.Remove(eventID);
		}

		public void addInnNum()
		{
			innNum++;
		}

		public int getInnNum()
		{
			return innNum;
		}
	}
}
