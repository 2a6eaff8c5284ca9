/// <summary>
/// The reward steps of the rounds of timed events.
/// </summary>
public class ConfigActivityReward : ConfigTable<ActivityRewardInfo>
{
	/// <summary>
	/// The steps of the round for that stronghold level: the row of the round with the highest
	/// level not above it; null when there is none.
	/// </summary>
	public ActivityRewardInfo GetCurrentStepReward(int subId, int strongholdLevel)
	{
		ActivityRewardInfo found = null;
		if (byInternalId != null)
		{
			foreach (ActivityRewardInfo row in byInternalId.Values)
			{
				if (row.SubID == subId && row.MinLevel <= strongholdLevel && (found == null || row.MinLevel > found.MinLevel))
				{
					found = row;
				}
			}
		}
		return found;
	}
}
