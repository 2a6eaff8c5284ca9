using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance warehouses on the map, by id.
	/// </summary>
	public class AllianceWarehouseDB : AllianceBuildingDB<AllianceWareHouseData>
	{
		public override string TableName
		{
			get { return "alliance_warehouse"; }
		}

		public AllianceWareHouseData GetWarehouseDataByCoordinate(Coordinate location)
		{
			return GetDataByCoordinate(location);
		}
	}
}
