using System.Collections;

namespace KingdomUtils
{
	/// <summary>
	/// A room of the dungeon and who is in it: a group of monsters (DungeonMonsterGroup id, 0 for
	/// none), which may be the boss, or a rival player.
	/// </summary>
	public class Room
	{
		public int MonsterGroupId;
		public bool IsBoss;
		public long RivalUid;

		/// <summary>
		/// Takes a run's room record: "monster_group_id", "boss", "rival_uid".
		/// </summary>
		public void Decode(Hashtable record)
		{
			DB.DatabaseTools.UpdateData(record, "monster_group_id", ref MonsterGroupId);
			DB.DatabaseTools.UpdateData(record, "boss", ref IsBoss);
			DB.DatabaseTools.UpdateData(record, "rival_uid", ref RivalUid);
		}

		public bool ContainsBoss()
		{
			return MonsterGroupId > 0 && IsBoss;
		}

		public bool ContainsMonsters()
		{
			return MonsterGroupId > 0 && !IsBoss;
		}

		public bool ContainsPlayer()
		{
			return RivalUid > 0;
		}
	}
}
