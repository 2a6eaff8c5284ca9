using UI;

/// <summary>
/// The king's dialog of kingdom titles ("Wonder/KingdomTitleDlg"); only its parameter is used here.
/// </summary>
public class KingdomTitleDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public int kingdomId;
		/// <summary>
		/// The player the king is about to give a title to; 0 for none.
		/// </summary>
		public long needNominateUserId;
	}
}
