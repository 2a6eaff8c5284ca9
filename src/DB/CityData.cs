using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// A city's record: its owner, level and place on the world map.
	/// </summary>
	public class CityData
	{
		public long cityId;
		public long uid;
		public int level;
		public Coordinate cityLocation;
		public Dictionary<string, int> troops = new Dictionary<string, int>();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "city_id", ref cityId);
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "level", ref level);
			DatabaseTools.UpdateData(record, "world_id", ref cityLocation.K);
			DatabaseTools.UpdateData(record, "map_x", ref cityLocation.X);
			DatabaseTools.UpdateData(record, "map_y", ref cityLocation.Y);
			Hashtable garrison = record["troops"] as Hashtable;
			if (garrison != null)
			{
				troops.Clear();
				foreach (DictionaryEntry entry in garrison)
				{
					int count = 0;
					DatabaseTools.UpdateData(garrison, entry.Key.ToString(), ref count);
					troops[entry.Key.ToString()] = count;
				}
			}
		}

		/// <summary>
		/// Moves the garrison count of a troop kind by amount.
		/// </summary>
		public void OffsetTroopTypeCount(string troopType, int amount)
		{
			int count;
			troops.TryGetValue(troopType, out count);
			troops[troopType] = count + amount;
		}
	}
}
