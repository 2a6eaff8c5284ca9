/// <summary>
/// A world monster (encounter) config row: its id and the monster type (the model it shows).
/// </summary>
public class WorldEncounterData
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "type")]
	public string type;
}
