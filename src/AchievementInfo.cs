/// <summary>
/// An achievement config row: its group, its star within the group (1 for the first), the count to
/// reach, the formula of its condition ("x=3" names the equipment colour 3) and its reward item.
/// </summary>
public class AchievementInfo
{
	public int internalId;

	[Config(Name = "group_id")]
	public int GroupID;

	[Config(Name = "star")]
	public int Star;

	[Config(Name = "value")]
	public int Value;

	[Config(Name = "formula")]
	public string Formula = string.Empty;

	[Config(Name = "item_id")]
	public int Item_ID;

	[Config(Name = "item_count")]
	public int ItemCount;
}
