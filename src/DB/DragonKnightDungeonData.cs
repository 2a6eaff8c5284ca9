using System.Collections;

namespace DB
{
	/// <summary>
	/// A player's dungeon run: the dungeon (LevelId), the floor reached, the knight's health and
	/// mana left, the skills in its battle slots and the room the knight is in.
	/// </summary>
	public class DragonKnightDungeonData
	{
		public long UserId;
		public int LevelId;
		public int CurrentLevel;
		public int Health;
		public int Mana;
		public AssignedSkill AssignedSkill = new AssignedSkill();
		public KingdomUtils.Room Room = new KingdomUtils.Room();

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "uid", ref UserId);
			DatabaseTools.UpdateData(record, "level_id", ref LevelId);
			DatabaseTools.UpdateData(record, "current_level", ref CurrentLevel);
			DatabaseTools.UpdateData(record, "health", ref Health);
			DatabaseTools.UpdateData(record, "mana", ref Mana);
			AssignedSkill.Decode(record["skills"] as Hashtable);
			if (record["room"] is Hashtable)
			{
				Room = new KingdomUtils.Room();
				Room.Decode((Hashtable)record["room"]);
			}
		}
	}
}
