/// <summary>
/// A game constant: its id and value, as a number and as the cell's text.
/// </summary>
public class GameConfigInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "value")]
	public double Value;

	[Config(Name = "value")]
	public string ValueString;

	public int ValueInt
	{
		get { return (int)Value; }
	}
}
