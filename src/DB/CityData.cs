using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// A city's record: its owner, level and place on the world map, its state (peace shield, on
	/// fire, smoking), its buildings' levels and march slots, and a pending clear-away (the server
	/// moving the city: 1 rebuild, 2 sent back, 3 forced back, 4 world teleport at login). When a
	/// record moves the city, isLocationChanged is set and lastCityLocation keeps the old place.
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
			Coordinate oldLocation = cityLocation;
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
			string text = null;
			if (DatabaseTools.UpdateData(record, "state", ref text))
			{
				System.Enum.TryParse(text, out state);
			}
			DatabaseTools.UpdateData(record, "peace_shield_job_id", ref peaceShieldJobId);
			DatabaseTools.UpdateData(record, "march_slot", ref marchSlot);
			DatabaseTools.UpdateData(record, "trigger_clear_away", ref triggerClearAway);
			DatabaseTools.UpdateData(record, "clear_away", ref clearAway);
			DatabaseTools.UpdateData(record, "trigger_anti_clear_away", ref triggerAntiClearAway);
			buildings.Decode(record["buildings"] as Hashtable);
			if (oldLocation.K != 0 && (oldLocation.K != cityLocation.K || oldLocation.X != cityLocation.X || oldLocation.Y != cityLocation.Y))
			{
				lastCityLocation = oldLocation;
				isLocationChanged = true;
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

		public State state;

		/// <summary>
		/// The job of the city's peace shield; 0 while it has none.
		/// </summary>
		public long peaceShieldJobId;
		public CityBuildingsData buildings = new CityBuildingsData();
		public int marchSlot;
		public bool triggerClearAway;
		public int clearAway;

		/// <summary>
		/// The move was made to escape a clear-away: no effect plays at the old place.
		/// </summary>
		public bool triggerAntiClearAway;
		public bool isLocationChanged;
		public Coordinate lastCityLocation;

		/// <summary>
		/// Set while the city's teleport effect plays.
		/// </summary>
		public bool teleporting;

		public Coordinate Location
		{
			get { return cityLocation; }
		}

		/// <summary>
		/// The city's stronghold, with its level.
		/// </summary>
		public CityManager.BuildingItem mStronghold
		{
			get
			{
				CityManager.BuildingItem item = new CityManager.BuildingItem();
				item.mType = CityManager.STRONGHOLD;
				item.mLevel = buildings.level_stronghold;
				return item;
			}
		}

		public enum State
		{
			normal,
			onfire,
			smoke
		}
	}
}
