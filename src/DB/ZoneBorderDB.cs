/*
 * Keeps the fortresses' zone borders keyed by each record's "id" and decodes each row into a
 * ZoneBorderData. It passes the base table's create and update hooks on to the public events, and
 * can list one alliance's borders.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The zone borders of the fortresses on the map, by id.
	/// </summary>
	public class ZoneBorderDB : DBTable<long, ZoneBorderData>
	{
		public event Action<ZoneBorderData> onCreated;
		public event Action<ZoneBorderData> onUpdated;

		public override string TableName
		{
			get { return "zone_border"; }
		}

		protected override long GetKey(Hashtable record)
		{
			// When the record lacks "id" or it does not parse, UpdateData leaves this at 0, so the
			// row is keyed 0.
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(ZoneBorderData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, ZoneBorderData data)
		{
			if (onCreated != null)
			{
				onCreated(data);
			}
		}

		protected override void OnUpdated(long key, ZoneBorderData data)
		{
			if (onUpdated != null)
			{
				onUpdated(data);
			}
		}

		/// <summary>
		/// Scans every row on each call and returns a new list, which is empty when the alliance
		/// holds no border.
		/// </summary>
		public List<ZoneBorderData> GetZoneBordersByAllianceID(long allianceId)
		{
			List<ZoneBorderData> list = new List<ZoneBorderData>();
			foreach (ZoneBorderData data in datas.Values)
			{
				if (data.AllianceID == allianceId)
				{
					list.Add(data);
				}
			}
			return list;
		}
	}
}
