using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance super mines on the map, by id.
	/// </summary>
	public class AllianceSuperMineDB : DBTable<long, AllianceSuperMineData>
	{
		public override string TableName
		{
			get { return "alliance_super_mine"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(AllianceSuperMineData data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The record of the building standing at that place; null when none does.
		/// </summary>
		public AllianceSuperMineData GetDataByCoordinate(Coordinate location)
		{
			foreach (AllianceSuperMineData data in datas.Values)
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
