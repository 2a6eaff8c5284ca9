/// <summary>
/// A furnace config row: the tab that lists the item, and what one of it breaks down into.
/// </summary>
public class MagicSelterInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "tab")]
	public int tab;

	[Config(Name = "item_id")]
	public string itemId;

	[Config(Name = "reward_item_id")]
	public string rewardItemId;

	[Config(Name = "reward_count")]
	public int rewardCount;
}
