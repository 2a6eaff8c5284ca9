using UI;

/// <summary>
/// The details of one of today's finished auctions.
/// </summary>
public class AuctionHallRecordInfoPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public AuctionRecordItemInfo auctionRecordItemInfo;
	}
}
