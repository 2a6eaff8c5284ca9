/// <summary>
/// A round (stage) config row of a timed event: the event it belongs to and its name term.
/// </summary>
public class ActivityMainSubInfo
{
	public int internalId;

	[Config(Name = "main_id")]
	public int ActivityMainID;

	[Config(Name = "loc_name")]
	public string LocName;
}
