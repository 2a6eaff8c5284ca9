using System.Collections.Generic;
using UI;
using UnityEngine;

/// <summary>
/// Shows collected rewards: CollectItems puts up an ItemRewardInfo for each queued item, which flies
/// to the bag and is gone after FLY_SECONDS.
/// </summary>
public class RewardsCollectionAnimator : MonoBehaviour
{
	const string ITEM_PREFAB = "Prefab/UI/Common/ItemRewardInfo";
	const float FLY_SECONDS = 1.5f;

	static RewardsCollectionAnimator _instance;

	public List<ItemRewardInfo.Data> items = new List<ItemRewardInfo.Data>();

	public static RewardsCollectionAnimator Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIManager.inst.LoadHUD<RewardsCollectionAnimator>("RewardsCollectionAnimator");
			}
			return _instance;
		}
	}

	public void Clear()
	{
		items.Clear();
	}

	/// <summary>
	/// Shows the queued items and empties the queue. fromHud names where the icons start, which is
	/// art only.
	/// </summary>
	public void CollectItems(bool fromHud)
	{
		GameObject prefab = AssetManager.Instance.HandyLoad(ITEM_PREFAB, null) as GameObject;
		foreach (ItemRewardInfo.Data data in items)
		{
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			go.GetComponent<ItemRewardInfo>().SetData(data);
			Destroy(go, FLY_SECONDS);
		}
		items.Clear();
	}
}
