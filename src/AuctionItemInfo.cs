/// <summary>
/// One lot of the auction hall as the server sent it; itemEndTime is in server seconds.
/// </summary>
public class AuctionItemInfo
{
	public int itemIndex;
	public int itemId;
	public int itemCount;
	public int itemServerType;
	public int itemArtifactId;
	public int itemEndTime;
	public long itemCurrentPrice;
	public long itemMinAddAmount;
	public long itemYourBidPrice;
	public long itemFeePrice;
	public bool isYourBiddingPrice;
	public AuctionHelper.AuctionType auctionType;

	public bool IsArtifact
	{
		get { return itemArtifactId > 0; }
	}
}
