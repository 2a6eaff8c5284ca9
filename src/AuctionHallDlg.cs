using UI;

/// <summary>
/// The auction hall, opened by AuctionHelper once the hall's lots are loaded.
/// </summary>
public class AuctionHallDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public AuctionHelper.AuctionType auctionType;
	}
}
