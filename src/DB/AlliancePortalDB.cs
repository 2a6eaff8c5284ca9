using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance portals on the map, by id.
	/// </summary>
	public class AlliancePortalDB : AllianceBuildingDB<AlliancePortalData>
	{
		public override string TableName
		{
			get { return "alliance_portal"; }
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
