using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A round of the lucky draw as the server tells it: its title term, the token it spends and how
/// many a card costs, the free reward, and the prize cards by index (1 to Count). Items are named
/// by internal id.
/// </summary>
public class LotteryDiyBaseData
{
	public class RewardData
	{
		public int itemId;
		public int count;
		public bool picked;
	}

	public string Title;
	public bool HasFreeReward;
	public int SpendItem;
	public int SpendCountPerPlay;
	public int FreeRewardItem;
	public int FreeRewardCount;
	public Dictionary<int, RewardData> LotteryPrevItemDict = new Dictionary<int, RewardData>();

	/// <summary>
	/// How many tokens the player holds.
	/// </summary>
	public int SpendItemCount
	{
		get { return ItemBag.Instance.GetItemCount(SpendItem); }
	}

	/// <summary>
	/// Whether every card of the round has been played.
	/// </summary>
	public bool IsPrevLotteryFinished
	{
		get
		{
			foreach (RewardData reward in LotteryPrevItemDict.Values)
			{
				if (!reward.picked)
				{
					return false;
				}
			}
			return LotteryPrevItemDict.Count > 0;
		}
	}

	public void Decode(Hashtable data)
	{
		DatabaseTools.UpdateData(data, "title", ref Title);
		DatabaseTools.UpdateData(data, "free_reward", ref HasFreeReward);
		DatabaseTools.UpdateData(data, "need", ref SpendCountPerPlay);
		DatabaseTools.UpdateData(data, "free_count", ref FreeRewardCount);
		SpendItem = InternalId(data["spend_item"]);
		FreeRewardItem = InternalId(data["free_item"]);
		Hashtable items = data["items"] as Hashtable;
		if (items == null)
		{
			return;
		}
		LotteryPrevItemDict.Clear();
		foreach (DictionaryEntry entry in items)
		{
			Hashtable card = entry.Value as Hashtable;
			RewardData reward = new RewardData();
			reward.itemId = InternalId(card["item_id"]);
			DatabaseTools.UpdateData(card, "count", ref reward.count);
			DatabaseTools.UpdateData(card, "picked", ref reward.picked);
			LotteryPrevItemDict[int.Parse(entry.Key.ToString())] = reward;
		}
	}

	/// <summary>
	/// The internal id of the item of that id; 0 for none.
	/// </summary>
	public static int InternalId(object itemId)
	{
		ItemStaticInfo info = itemId == null ? null : ConfigManager.inst.DB_Items.GetItem(itemId.ToString());
		return info == null ? 0 : info.internalId;
	}
}
