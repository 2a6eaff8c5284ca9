using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The furnace configs: which items break down, on which tab, into which reward item. The rows
/// name items by id; the methods take and give their internal ids.
/// </summary>
public class ConfigMagicSelter
{
	Dictionary<string, MagicSelterInfo> byId;
	Dictionary<int, MagicSelterInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<MagicSelterInfo, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	/// <summary>
	/// The items of the tab that the player holds, in row order.
	/// </summary>
	public List<ItemStaticInfo> GetAllDisbandItems(int tab)
	{
		List<ItemStaticInfo> items = new List<ItemStaticInfo>();
		foreach (MagicSelterInfo row in Rows)
		{
			ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(row.itemId);
			if (row.tab == tab && item != null && ItemBag.Instance.GetItemCount(item.internalId) > 0)
			{
				items.Add(item);
			}
		}
		return items;
	}

	/// <summary>
	/// What the item breaks down into; null when it does not.
	/// </summary>
	public ItemStaticInfo GetRewardItem(int srcItemId)
	{
		MagicSelterInfo row = GetBySource(srcItemId);
		return row == null ? null : ConfigManager.inst.DB_Items.GetItem(row.rewardItemId);
	}

	/// <summary>
	/// How many of its reward item one of the item gives.
	/// </summary>
	public int GetRewardCount(int srcItemId)
	{
		MagicSelterInfo row = GetBySource(srcItemId);
		return row == null ? 0 : row.rewardCount;
	}

	/// <summary>
	/// The items that break down into the reward item.
	/// </summary>
	public List<int> GetDisbandItemFromRewardItem(int rewardId)
	{
		List<int> items = new List<int>();
		foreach (MagicSelterInfo row in Rows)
		{
			ItemStaticInfo reward = ConfigManager.inst.DB_Items.GetItem(row.rewardItemId);
			ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(row.itemId);
			if (reward != null && reward.internalId == rewardId && item != null)
			{
				items.Add(item.internalId);
			}
		}
		return items;
	}

	MagicSelterInfo GetBySource(int srcItemId)
	{
		ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(srcItemId);
		foreach (MagicSelterInfo row in Rows)
		{
			if (item != null && row.itemId == item.ID)
			{
				return row;
			}
		}
		return null;
	}

	IEnumerable<MagicSelterInfo> Rows
	{
		get { return dicByUniqueId == null ? new MagicSelterInfo[0] : (IEnumerable<MagicSelterInfo>)dicByUniqueId.Values; }
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
