using UI;

/// <summary>
/// The king's gift dialog ("Wonder/WonderGiftDlg"); only its parameter is used here.
/// </summary>
public class WonderGiftDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		/// <summary>
		/// The player the gift goes to; 0 to choose one.
		/// </summary>
		public long receiverId;
	}
}
