/// <summary>
/// One of today's finished auctions: the item or artifact, the winner and the price, and when it
/// was won (server seconds).
/// </summary>
public class AuctionRecordItemInfo
{
	public int itemId;
	public int itemCount;
	public int itemWinTime;
	public int itemArtifactId;
	public long itemWinPrice;
	public string winerName;

	public bool IsArtifact
	{
		get { return itemArtifactId > 0; }
	}
}
