using UnityEngine;

/// <summary>
/// The overall rank tab of a timed event: the player's rank over all rounds ("~" while unranked).
/// </summary>
public class ActivityTotalRank : MonoBehaviour
{
	public UILabel rank;

	public void UpdateUI(RoundActivityData data)
	{
		rank.text = data.ActivityRank > 0 ? data.ActivityRank.ToString() : "~";
	}
}
