using System.Collections;
using DB;

/// <summary>
/// A timed event played in rounds, as the server tells it: the round running (its index from 1,
/// its config and end), the number of rounds, the stronghold level that sets its rewards, the
/// player's points and rank in the round, the overall rank (0 while unranked) and the event's end.
/// </summary>
public class RoundActivityData
{
	public class Round
	{
		public int index;
		public int ActivitySubConfigID;
		public long endTime;
	}

	public int activityId;
	public Round CurrentRound = new Round();
	public int TotalRounds;
	public int StrongholdLevel;
	public long CurrentRoundScore;
	public int CurrentRoundRank;
	public int ActivityRank;
	public long endTime;

	public void Decode(Hashtable record)
	{
		DatabaseTools.UpdateData(record, "activity_id", ref activityId);
		DatabaseTools.UpdateData(record, "round", ref CurrentRound.index);
		DatabaseTools.UpdateData(record, "sub_id", ref CurrentRound.ActivitySubConfigID);
		DatabaseTools.UpdateData(record, "round_end_time", ref CurrentRound.endTime);
		DatabaseTools.UpdateData(record, "total_rounds", ref TotalRounds);
		DatabaseTools.UpdateData(record, "stronghold_level", ref StrongholdLevel);
		DatabaseTools.UpdateData(record, "score", ref CurrentRoundScore);
		DatabaseTools.UpdateData(record, "round_rank", ref CurrentRoundRank);
		DatabaseTools.UpdateData(record, "rank", ref ActivityRank);
		DatabaseTools.UpdateData(record, "end_time", ref endTime);
	}
}
