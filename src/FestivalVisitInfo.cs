/// <summary>
/// A festival visitor config row: its id and the visitor type (the model it shows).
/// </summary>
public class FestivalVisitInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "type")]
	public string type;
}
