/// <summary>
/// A kingdom title that the king gives: its name, icon, and the player who holds it now (from the
/// server's title info).
/// </summary>
public class WonderTitleInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "name")]
	public string Name;

	[Config(Name = "icon")]
	public string icon;

	public long holderUid;
}
