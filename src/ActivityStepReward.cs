using UnityEngine;

/// <summary>
/// The reward steps tab of a timed event: the round's points against the next step to reach (the
/// last step once all are reached).
/// </summary>
public class ActivityStepReward : MonoBehaviour
{
	public UILabel points;
	public UIProgressBar progress;

	public void UpdateUI(RoundActivityData data)
	{
		ActivityRewardInfo info = ConfigManager.inst.DB_ActivityReward.GetCurrentStepReward(data.CurrentRound.ActivitySubConfigID, data.StrongholdLevel);
		int step = 0;
		if (info != null)
		{
			foreach (string text in info.Steps.Split(','))
			{
				step = int.Parse(text);
				if (step > data.CurrentRoundScore)
				{
					break;
				}
			}
		}
		points.text = data.CurrentRoundScore + "/" + step;
		progress.value = step > 0 ? Mathf.Clamp01((float)data.CurrentRoundScore / step) : 1f;
	}
}
