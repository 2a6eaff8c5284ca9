using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance temples on the map, by id.
	/// </summary>
	public class AllianceTempleDB : DBTable<long, AllianceTempleData>
	{
		public event Action<AllianceTempleData> onDataChanged;

		public override string TableName
		{
			get { return "alliance_temple"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(AllianceTempleData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, AllianceTempleData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, AllianceTempleData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(data);
			}
		}

		protected override void OnRemoved(long key, AllianceTempleData data)
		{
			OnUpdated(key, data);
		}

		/// <summary>
		/// The record of the building standing at that place; null when none does.
		/// </summary>
		public AllianceTempleData GetDataByCoordinate(Coordinate location)
		{
			foreach (AllianceTempleData data in datas.Values)
			{
				if (data.Location.K == location.K && data.Location.X == location.X && data.Location.Y == location.Y)
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// The temple at that x and y, in whichever kingdom; null when none stands there.
		/// </summary>
		public AllianceTempleData Get(int x, int y)
		{
			foreach (AllianceTempleData data in datas.Values)
			{
				if (data.Location.X == x && data.Location.Y == y)
				{
					return data;
				}
			}
			return null;
		}
	}
}
