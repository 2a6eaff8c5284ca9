using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance fortresses on the map, by id.
	/// </summary>
	public class AllianceFortressDB : AllianceBuildingDB<AllianceFortressData>
	{
		public event Action<AllianceFortressData> onDataUpdate;
		public event Action<AllianceFortressData> onDataRemoved;

		public override string TableName
		{
			get { return "alliance_fortress"; }
		}

		protected override void OnCreated(long key, AllianceFortressData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, AllianceFortressData data)
		{
			if (onDataUpdate != null)
			{
				onDataUpdate(data);
			}
		}

		protected override void OnRemoved(long key, AllianceFortressData data)
		{
			if (onDataRemoved != null)
			{
				onDataRemoved(data);
			}
		}

		/// <summary>
		/// The fortress of the player's alliance built from that building config; null when it has
		/// none.
		/// </summary>
		public AllianceFortressData GetMyFortressDataByBuildingConfigId(int configId)
		{
			long allianceId = PlayerData.inst.allianceId;
			if (allianceId == 0)
			{
				return null;
			}
			foreach (AllianceFortressData data in datas.Values)
			{
				if (data.AllianceId == allianceId && data.ConfigId == configId)
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// The main fortress (a building of type FORTRESS) of the player's alliance; null when it has
		/// none.
		/// </summary>
		public AllianceFortressData GetMyMainFortress()
		{
			foreach (AllianceFortressData data in datas.Values)
			{
				AllianceBuildingStaticInfo info = ConfigManager.inst.DB_AllianceBuildings.Get(data.ConfigId);
				if (PlayerData.inst.allianceId != 0 && data.AllianceId == PlayerData.inst.allianceId && info != null && info.type == (int)AllianceBuildingType.FORTRESS)
				{
					return data;
				}
			}
			return null;
		}
	}
}
