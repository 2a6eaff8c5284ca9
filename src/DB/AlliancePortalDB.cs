using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance portals on the map, by id.
	/// </summary>
	public class AlliancePortalDB : DBTable<long, AlliancePortalData>
	{
		public override string TableName
		{
			get { return "alliance_portal"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(AlliancePortalData data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The record of the building standing at that place; null when none does.
		/// </summary>
		public AlliancePortalData GetDataByCoordinate(Coordinate location)
		{
			foreach (AlliancePortalData data in datas.Values)
			{
				if (data.Location.K == location.K && data.Location.X == location.X && data.Location.Y == location.Y)
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// The portal of the player's alliance; null when it has none.
		/// </summary>
		public AlliancePortalData GetAlliancePortalData()
		{
			long allianceId = PlayerData.inst.allianceId;
			if (allianceId == 0)
			{
				return null;
			}
			foreach (AlliancePortalData data in datas.Values)
			{
				if (data.AllianceId == allianceId)
				{
					return data;
				}
			}
			return null;
		}
	}
}
