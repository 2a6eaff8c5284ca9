/// <summary>
/// Ranking row of an alliance: its id, language and member count.
/// </summary>
public class AllianceRankData : RankData
{
	public int AllianceId
	{
		get;
		set;
	}
	public string Lang
	{
		get;
		set;
	}
	public int Member
	{
		get;
		set;
	}
}
