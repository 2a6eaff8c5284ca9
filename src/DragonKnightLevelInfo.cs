/// <summary>
/// A dragon-knight level: its dungeon stamina cap before benefits.
/// </summary>
public class DragonKnightLevelInfo
{
	public int internalId;

	[Config(Name = "level")]
	public int level;

	[Config(Name = "dungeon_stamina")]
	public int dungeonStamina;
}
