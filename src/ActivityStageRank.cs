using UnityEngine;

/// <summary>
/// The stage rank tab of a timed event: the player's rank ("~" while unranked) and points in the round.
/// </summary>
public class ActivityStageRank : MonoBehaviour
{
	public UILabel rank;
	public UILabel score;

	public void UpdateUI(RoundActivityData data)
	{
		rank.text = data.CurrentRoundRank > 0 ? data.CurrentRoundRank.ToString() : "~";
		score.text = data.CurrentRoundScore.ToString();
	}
}
