/*
 * Keeps each player's dragon knight dungeon run by uid and raises onDataChanged with the run
 * whenever one is created or updated.
 */
using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The dungeon runs, by owner uid.
	/// </summary>
	public class DragonKnightDungeonDB : DBTable<long, DragonKnightDungeonData>
	{
		public event Action<DragonKnightDungeonData> onDataChanged;

		public override string TableName
		{
			get { return "dragon_knight_dungeon"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long uid = 0;
			DatabaseTools.UpdateData(record, "uid", ref uid);
			return uid;
		}

		protected override void Decode(DragonKnightDungeonData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, DragonKnightDungeonData data)
		{
			// New runs take the change path, so listeners see both.
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, DragonKnightDungeonData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(data);
			}
		}

		/// <summary>
		/// The run of that player; 0 stands for the player.
		/// </summary>
		public DragonKnightDungeonData GetDragonKnightDungeonData(long uid = 0)
		{
			// Uid 0 means the local player: with player uid 42, key 42 is looked up.
			return Get(uid == 0 ? PlayerData.inst.uid : uid);
		}
	}
}
