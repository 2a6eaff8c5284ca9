/// <summary>
/// The reward steps of a round for strongholds from a level on: the points of each step, rising,
/// comma separated.
/// </summary>
public class ActivityRewardInfo
{
	public int internalId;

	[Config(Name = "sub_id")]
	public int SubID;

	[Config(Name = "min_level")]
	public int MinLevel;

	[Config(Name = "steps")]
	public string Steps = string.Empty;
}
