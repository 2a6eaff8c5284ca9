using UI;

/// <summary>
/// The titles the king of a kingdom gives, with the player whose title is asked about (0 for none).
/// </summary>
public class KingdomTitleDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public int kingdomId;
		public long uid;
	}
}
