/// <summary>
/// A benefit (property) definition row.
/// </summary>
public class PropertyDefinition
{
	/// <summary>
	/// Unlike the fields below, it carries no Config attribute, so it names no config column.
	/// </summary>
	public int InternalID;

	/// <summary>
	/// How a benefit's amount reads: Value as a plain number, Percent as a percentage.
	/// </summary>
	public enum FormatType
	{
		Value,
		Percent
	}

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "short_key")]
	public string ShortKey;

	[Config(Name = "name")]
	public string Name;

	[Config(Name = "format")]
	public FormatType Format;

	[Config(Name = "priority")]
	public int Priority;
}
