using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The reward panel of the furnace: one FurnaceReward slot per reward item, counting what the
/// picked items break down into, and the button that breaks them down. A tapped slot is passed on
/// to OnItemUnSelected; OnSelterDelegate runs once the server has broken the items down.
/// </summary>
public class FurnaceRewards : MonoBehaviour
{
	public const string DISBAND_ACTION = "Item:disbandItems";

	public UIGrid grid;
	public FurnaceReward rewardPrefab;
	public UIButton selterButton;

	public event Action OnSelterDelegate;
	public Action<int> OnItemUnSelected;

	readonly Dictionary<int, Dictionary<int, int>> _picks = new Dictionary<int, Dictionary<int, int>>();
	readonly Dictionary<int, FurnaceReward> _slots = new Dictionary<int, FurnaceReward>();

	void Awake()
	{
		selterButton.onClick.Add(new EventDelegate(OnSelterClick));
		selterButton.isEnabled = false;
	}

	/// <summary>
	/// Sets how many of the source item the player picked for the reward item (0 drops it), and
	/// shows what the picks of that reward give in all.
	/// </summary>
	public void Add(int rewardItemId, int sourceItemId, int count)
	{
		Dictionary<int, int> sources;
		if (!_picks.TryGetValue(rewardItemId, out sources))
		{
			sources = new Dictionary<int, int>();
			_picks.Add(rewardItemId, sources);
		}
		if (count > 0)
		{
			sources[sourceItemId] = count;
		}
		else
		{
			sources.Remove(sourceItemId);
		}
		int total = 0;
		foreach (KeyValuePair<int, int> pick in sources)
		{
			total += pick.Value * ConfigManager.inst.DB_MagicSelter.GetRewardCount(pick.Key);
		}
		GetSlot(rewardItemId).SetData(rewardItemId, total);
		grid.Reposition();
		selterButton.isEnabled = PickedItems().Count > 0;
	}

	FurnaceReward GetSlot(int rewardItemId)
	{
		FurnaceReward slot;
		if (!_slots.TryGetValue(rewardItemId, out slot))
		{
			slot = NGUITools.AddChild(grid.gameObject, rewardPrefab.gameObject).GetComponent<FurnaceReward>();
			slot.OnItemUnSelected = OnSlotClicked;
			_slots.Add(rewardItemId, slot);
		}
		return slot;
	}

	void OnSlotClicked(int rewardItemId)
	{
		if (OnItemUnSelected != null)
		{
			OnItemUnSelected(rewardItemId);
		}
	}

	/// <summary>
	/// The picked items, by id: how many of each to break down.
	/// </summary>
	Hashtable PickedItems()
	{
		Hashtable items = new Hashtable();
		foreach (Dictionary<int, int> sources in _picks.Values)
		{
			foreach (KeyValuePair<int, int> pick in sources)
			{
				items[ConfigManager.inst.DB_Items.GetItem(pick.Key).ID] = pick.Value;
			}
		}
		return items;
	}

	void OnSelterClick()
	{
		Hashtable request = new Hashtable();
		request["items"] = PickedItems();
		MessageHub.inst.GetPortByAction(DISBAND_ACTION).SendRequest(request, delegate(bool ret, object data)
		{
			if (!ret || this == null)
			{
				return;
			}
			_picks.Clear();
			foreach (KeyValuePair<int, FurnaceReward> slot in _slots)
			{
				slot.Value.SetData(slot.Key, 0);
			}
			selterButton.isEnabled = false;
			if (OnSelterDelegate != null)
			{
				OnSelterDelegate();
			}
		}, true);
	}
}
