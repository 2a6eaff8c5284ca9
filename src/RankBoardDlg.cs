using UI;

/// <summary>
/// The board type that the profile opens the leaderboard menu with ("LeaderBoard/LeaderRankBoardDlg",
/// LeaderBoardDlg); only its parameter is used here.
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
