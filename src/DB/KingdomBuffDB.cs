/*
 * Holds the kingdom buffs keyed by buff id, each record decoded by KingdomBuffData.
 */
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The kingdom buffs in force, by buff id.
	/// </summary>
	public class KingdomBuffDB : DBTable<int, KingdomBuffData>
	{
		public override string TableName
		{
			get { return "kingdom_buff"; }
		}

		protected override int GetKey(Hashtable record)
		{
			int buffId = 0;
			DatabaseTools.UpdateData(record, "buff_id", ref buffId);
			return buffId;
		}

		protected override void Decode(KingdomBuffData data, Hashtable record)
		{
			data.Decode(record);
		}

		public List<KingdomBuffData> GetAll()
		{
			// A fresh list is returned, so callers may change it without touching the table; the
			// buff objects are shared.
			return new List<KingdomBuffData>(datas.Values);
		}
	}
}
