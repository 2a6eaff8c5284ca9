/// <summary>
/// A world boss config row: its id and the boss type (the monster model it shows).
/// </summary>
public class WorldBossStaticInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "type")]
	public string Type;
}
