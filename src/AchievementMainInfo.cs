/// <summary>
/// An achievement group config row (its internal id is the group id): name and description terms,
/// category, icon path and the number of stars (achievements) in the group.
/// </summary>
public class AchievementMainInfo
{
	public int internalId;

	[Config(Name = "loc_name")]
	public string LocName;

	[Config(Name = "loc_desc")]
	public string LocDesc;

	[Config(Name = "category")]
	public string Category;

	[Config(Name = "icon")]
	public string Icon;

	[Config(Name = "max_star")]
	public int MaxStar;
}
