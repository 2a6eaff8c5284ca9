using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The world bosses on the map, by id.
	/// </summary>
	public class WorldBossDB : DBTable<long, WorldBossData>
	{
		public override string TableName
		{
			get { return "world_boss"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "id", ref key);
			return key;
		}

		protected override void Decode(WorldBossData data, Hashtable record)
		{
			data.Decode(record);
		}
	}
}
