using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// What the records of the alliance buildings on the map share: the building's id, place,
	/// alliance and building config, its durability, its garrison (capacity, troops stationed, by
	/// owner) and the player's troop in it.
	/// </summary>
	public class AllianceBuildingData
	{
		public long Id;
		public Coordinate Location;
		public long AllianceId;
		public int ConfigId;

		/// <summary>
		/// How many troops the building holds; 0 while not known.
		/// </summary>
		public long MaxTroopsCount;
		public long CurrentTroopsCount;

		/// <summary>
		/// The player's troop stationed in the building; 0 for none.
		/// </summary>
		public long MyTroopId;
		public long Durability;
		public long MaxDurability;

		/// <summary>
		/// The troops stationed: owner uid to troop (march) id.
		/// </summary>
		public Dictionary<long, long> Troops = new Dictionary<long, long>();

		public virtual void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "id", ref Id);
			DatabaseTools.UpdateData(record, "world_id", ref Location.K);
			DatabaseTools.UpdateData(record, "map_x", ref Location.X);
			DatabaseTools.UpdateData(record, "map_y", ref Location.Y);
			DatabaseTools.UpdateData(record, "alliance_id", ref AllianceId);
			DatabaseTools.UpdateData(record, "config_id", ref ConfigId);
			DatabaseTools.UpdateData(record, "max_troops", ref MaxTroopsCount);
			DatabaseTools.UpdateData(record, "troops_count", ref CurrentTroopsCount);
			DatabaseTools.UpdateData(record, "my_troop_id", ref MyTroopId);
			DatabaseTools.UpdateData(record, "durability", ref Durability);
			DatabaseTools.UpdateData(record, "max_durability", ref MaxDurability);
			WonderData.DecodeTroops(record["troops"] as Hashtable, Troops);
		}
	}
}
