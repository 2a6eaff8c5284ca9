using System.Collections.Generic;

/// <summary>
/// Flies reward icons to the bag: callers fill items, then CollectItems plays them. Nothing is
/// drawn here; Collected keeps the icons of the last collection.
/// </summary>
public class RewardsCollectionAnimator
{
	static RewardsCollectionAnimator _instance;

	public List<ItemRewardInfo.Data> items = new List<ItemRewardInfo.Data>();

	public static RewardsCollectionAnimator Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new RewardsCollectionAnimator();
			}
			return _instance;
		}
	}

	public List<ItemRewardInfo.Data> Collected { get; private set; }

	public void Clear()
	{
		items.Clear();
	}

	/// <summary>
	/// Plays the items, from the screen's centre or, with fromHud, from the HUD.
	/// </summary>
	public void CollectItems(bool fromHud)
	{
		Collected = new List<ItemRewardInfo.Data>(items);
	}
}
