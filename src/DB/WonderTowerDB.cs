/*
 * Keeps wonder towers by one long key packed from world and tower id; record decoding and lookups
 * both build it with MakeKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The towers of the kingdoms' wonders, by kingdom and tower.
	/// </summary>
	public class WonderTowerDB : DBTable<long, WonderTowerData>
	{
		public override string TableName
		{
			get { return "wonder_tower"; }
		}

		private static long MakeKey(int worldId, int towerId)
		{
			// World 5, tower 3 gives 5003; the long cast avoids int overflow, and pairs stay
			// distinct while towerId is 0 to 999.
			return (long)worldId * 1000 + towerId;
		}

		protected override long GetKey(Hashtable record)
		{
			int worldId = 0;
			int towerId = 0;
			DatabaseTools.UpdateData(record, "world_id", ref worldId);
			DatabaseTools.UpdateData(record, "tower_id", ref towerId);
			return MakeKey(worldId, towerId);
		}

		protected override void Decode(WonderTowerData data, Hashtable record)
		{
			data.Decode(record);
		}

		public WonderTowerData Get(int worldId, int towerId)
		{
			return Get(MakeKey(worldId, towerId));
		}
	}
}
