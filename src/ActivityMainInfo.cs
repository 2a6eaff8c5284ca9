/// <summary>
/// A timed event config row: its name and description terms (the description tells how points are
/// earned) and its banner image.
/// </summary>
public class ActivityMainInfo
{
	public int internalId;

	[Config(Name = "loc_name")]
	public string LocName;

	[Config(Name = "loc_desc")]
	public string LocDesc;

	[Config(Name = "image_path")]
	public string ImagePath;
}
