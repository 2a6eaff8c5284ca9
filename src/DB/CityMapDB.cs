/*
 * Keeps the player's city buildings keyed by "building_id", fills each one through
 * CityMapData.Decode, and raises onDataCreated or onDataUpdated as DBTable creates or updates
 * entries. Removals raise no event here. GetByType reads the same table for a single building
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The buildings of the player's city, by building id ("city_map" records).
	/// </summary>
	public class CityMapDB : DBTable<long, CityMapData>
	{
		public event Action<CityMapData> onDataCreated;
		public event Action<CityMapData> onDataUpdated;

		public override string TableName
		{
			get { return "city_map"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long id = 0;
			DatabaseTools.UpdateData(record, "building_id", ref id);
			return id;
		}

		protected override void Decode(CityMapData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, CityMapData data)
		{
			if (onDataCreated != null)
			{
				onDataCreated(data);
			}
		}

		protected override void OnUpdated(long key, CityMapData data)
		{
			if (onDataUpdated != null)
			{
				onDataUpdated(data);
			}
		}

		/// <summary>
		/// The buildings of the type, in building id order.
		/// </summary>
		public List<CityMapData> GetByType(string type)
		{
			List<CityMapData> list = new List<CityMapData>();
			foreach (CityMapData data in datas.Values)
			{
				if (data.type == type)
				{
					list.Add(data);
				}
			}
			// The dictionary's enumeration order is not defined, so the list is sorted to give a
			// fixed order; for example, ids 7 and 3 come back as 3, 7.
			list.Sort((a, b) => a.buildingId.CompareTo(b.buildingId));
			return list;
		}
	}
}
