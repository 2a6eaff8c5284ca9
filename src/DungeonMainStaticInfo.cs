/// <summary>
/// A dungeon: the floor its monsters' base stats are made for.
/// </summary>
public class DungeonMainStaticInfo
{
	public int internalId;

	[Config(Name = "level")]
	public int Level;
}
