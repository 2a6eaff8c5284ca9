using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliance temples on the map, by id.
	/// </summary>
	public class AllianceTempleDB : AllianceBuildingDB<AllianceTempleData>
	{
		public event Action<AllianceTempleData> onDataChanged;

		public override string TableName
		{
			get { return "alliance_temple"; }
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
