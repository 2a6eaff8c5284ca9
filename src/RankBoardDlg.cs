using UI;

/// <summary>
/// The leaderboard dialog of a scope ("LeaderBoard/LeaderRankBoardDlg"); only its parameter is used
/// here.
/// </summary>
public class RankBoardDlg : Dialog
{
	public enum LeaderBoardType
	{
		General,
		Kingdom
	}

	public class Parameter : DialogParameter
	{
		public LeaderBoardType LeaderBoardType;
	}
}
