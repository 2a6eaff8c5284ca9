using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The wonders of the kingdoms, by kingdom (world) id.
	/// </summary>
	public class WonderDB : DBTable<long, WonderData>
	{
		public override string TableName
		{
			get { return "wonder"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "world_id", ref key);
			return key;
		}

		protected override void Decode(WonderData data, Hashtable record)
		{
			data.Decode(record);
		}
	}
}
