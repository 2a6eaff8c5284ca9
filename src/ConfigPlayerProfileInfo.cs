/// <summary>
/// A row of the profile statistics: its id (the key of the value in the server's profile reply),
/// its category, label, order in the category, and the text shown for a statistic the server does
/// not send.
/// </summary>
public class ConfigPlayerProfileInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "category")]
	public string category;

	[Config(Name = "name")]
	public string Name;

	[Config(Name = "order")]
	public int oder;

	[Config(Name = "display_content")]
	public string DisplayContent;
}
