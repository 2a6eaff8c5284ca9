using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance hospitals on the map, by id.
	/// </summary>
	public class AllianceHospitalDB : DBTable<long, AllianceHospitalData>
	{
		public event Action<AllianceHospitalData> onDataChanged;

		public override string TableName
		{
			get { return "alliance_hospital"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(AllianceHospitalData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, AllianceHospitalData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, AllianceHospitalData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(data);
			}
		}

		protected override void OnRemoved(long key, AllianceHospitalData data)
		{
			OnUpdated(key, data);
		}

		/// <summary>
		/// The record of the building standing at that place; null when none does.
		/// </summary>
		public AllianceHospitalData GetDataByCoordinate(Coordinate location)
		{
			foreach (AllianceHospitalData data in datas.Values)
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
