/*
 * Stores city records by city_id and tells listeners the city id whenever a record is created or
 * updated; removing a record raises nothing.
 */
using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The cities' records, by city id.
	/// </summary>
	public class CityDB : DBTable<long, CityData>
	{
		public event Action<long> onDataChanged;

		public override string TableName
		{
			get { return "city"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long cityId = 0;
			DatabaseTools.UpdateData(record, "city_id", ref cityId);
			return cityId;
		}

		protected override void Decode(CityData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, CityData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, CityData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(key);
			}
		}

		/// <summary>
		/// Scans every city for the owner uid and returns the first match, or null; the cost grows
		/// with the size of the table.
		/// </summary>
		public CityData GetByUid(long uid)
		{
			foreach (CityData city in datas.Values)
			{
				if (city.uid == uid)
				{
					return city;
				}
			}
			return null;
		}
	}
}
