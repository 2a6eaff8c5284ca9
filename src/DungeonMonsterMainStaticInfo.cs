/// <summary>
/// A dungeon monster: its base stats and its model (Image).
/// </summary>
public class DungeonMonsterMainStaticInfo
{
	public int internalId;

	[Config(Name = "attack")]
	public int Attack;

	[Config(Name = "health")]
	public int Health;

	[Config(Name = "defence")]
	public int Defence;

	[Config(Name = "rebound")]
	public int Rebound;

	[Config(Name = "speed")]
	public int Speed;

	[Config(Name = "image")]
	public string Image;
}
