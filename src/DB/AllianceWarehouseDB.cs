using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance warehouses on the map, by id.
	/// </summary>
	public class AllianceWarehouseDB : DBTable<long, AllianceWareHouseData>
	{
		public override string TableName
		{
			get { return "alliance_warehouse"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(AllianceWareHouseData data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The record of the building standing at that place; null when none does.
		/// </summary>
		public AllianceWareHouseData GetWarehouseDataByCoordinate(Coordinate location)
		{
			foreach (AllianceWareHouseData data in datas.Values)
			{
				if (data.Location.K == location.K && data.Location.X == location.X && data.Location.Y == location.Y)
				{
					return data;
				}
			}
			return null;
		}
	}
}
