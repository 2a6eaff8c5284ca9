using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// A tower of a kingdom's wonder: its state ("unOpen", "fighting", "protected") and when it
	/// changes, the alliance holding it, and its garrison.
	/// </summary>
	public class WonderTowerData
	{
		public int WORLD_ID;
		public int TOWER_ID;
		public string State = string.Empty;
		public long StateChangeTime;
		public long OWNER_ALLIANCE_ID;
		public long MaxTroopsCount;
		public long CurrentTroopsCount;
		public long MyTroopId;

		/// <summary>
		/// The troops stationed: owner uid to troop (march) id.
		/// </summary>
		public Dictionary<long, long> Troops = new Dictionary<long, long>();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "world_id", ref WORLD_ID);
			DatabaseTools.UpdateData(record, "tower_id", ref TOWER_ID);
			DatabaseTools.UpdateData(record, "state", ref State);
			DatabaseTools.UpdateData(record, "state_change_time", ref StateChangeTime);
			DatabaseTools.UpdateData(record, "owner_alliance_id", ref OWNER_ALLIANCE_ID);
			DatabaseTools.UpdateData(record, "max_troops", ref MaxTroopsCount);
			DatabaseTools.UpdateData(record, "troops_count", ref CurrentTroopsCount);
			DatabaseTools.UpdateData(record, "my_troop_id", ref MyTroopId);
			WonderData.DecodeTroops(record["troops"] as Hashtable, Troops);
		}
	}
}
