/// <summary>
/// A group of up to three dungeon monsters (DungeonMonsterMain ids; 0 for none).
/// </summary>
public class DungeonMonsterGroupStaticInfo
{
	public int internalId;

	[Config(Name = "monster_id_1")]
	public int MonsterID1;

	[Config(Name = "monster_id_2")]
	public int MonsterID2;

	[Config(Name = "monster_id_3")]
	public int MonsterID3;
}
