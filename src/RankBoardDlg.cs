using UI;

/// <summary>
/// The ranking board dialog ("LeaderBoard/LeaderRankBoardDlg"); here only its board types.
/// </summary>
public class RankBoardDlg : Dialog
{
	public enum LeaderBoardType
	{
		General,
		Kingdom
	}
}
