/// <summary>
/// A benefit (property) definition row.
/// </summary>
public class PropertyDefinition
{
	public int InternalID;

	[Config(Name = "id")]
	public string ID;
}
