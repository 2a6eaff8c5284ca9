using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The wonder (throne) of a kingdom: its state ("unOpen", "fighting", "protected") and when it
	/// changes, the alliance holding it, the king, and its garrison.
	/// </summary>
	public class WonderData
	{
		public int WORLD_ID;
		public string State = string.Empty;
		public long StateChangeTime;
		public long OWNER_ALLIANCE_ID;
		public long KING_UID;
		public long KING_ALLIANCE_ID;
		public long MaxTroopsCount;
		public long CurrentTroopsCount;
		public long MyTroopId;

		/// <summary>
		/// The kingdom's name and flag sprite, as the mini map shows them.
		/// </summary>
		public string LabelName = string.Empty;
		public string FlagIconPath = string.Empty;

		/// <summary>
		/// The troops stationed: owner uid to troop (march) id.
		/// </summary>
		public Dictionary<long, long> Troops = new Dictionary<long, long>();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "world_id", ref WORLD_ID);
			DatabaseTools.UpdateData(record, "state", ref State);
			DatabaseTools.UpdateData(record, "state_change_time", ref StateChangeTime);
			DatabaseTools.UpdateData(record, "owner_alliance_id", ref OWNER_ALLIANCE_ID);
			DatabaseTools.UpdateData(record, "king_uid", ref KING_UID);
			DatabaseTools.UpdateData(record, "king_alliance_id", ref KING_ALLIANCE_ID);
			DatabaseTools.UpdateData(record, "max_troops", ref MaxTroopsCount);
			DatabaseTools.UpdateData(record, "troops_count", ref CurrentTroopsCount);
			DatabaseTools.UpdateData(record, "my_troop_id", ref MyTroopId);
			DatabaseTools.UpdateData(record, "name", ref LabelName);
			DatabaseTools.UpdateData(record, "flag", ref FlagIconPath);
			DecodeTroops(record["troops"] as Hashtable, Troops);
		}

		/// <summary>
		/// Reads a map of owner uid to a number (troop id, troop count) into the dictionary, when
		/// the map is present.
		/// </summary>
		public static void DecodeTroops(Hashtable data, Dictionary<long, long> troops)
		{
			if (data == null)
			{
				return;
			}
			troops.Clear();
			foreach (DictionaryEntry entry in data)
			{
				long uid;
				long troopId;
				if (long.TryParse(entry.Key.ToString(), out uid) && long.TryParse(System.Convert.ToString(entry.Value, System.Globalization.CultureInfo.InvariantCulture), out troopId))
				{
					troops[uid] = troopId;
				}
			}
		}
	}
}
