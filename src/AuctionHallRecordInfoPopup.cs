using System;
using UI;

/// <summary>
/// The details of one of today's finished auctions: the item (or artifact) and its count, the
/// winning price, the winner and when it was won (server time, UTC).
/// </summary>
public class AuctionHallRecordInfoPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public AuctionRecordItemInfo auctionRecordItemInfo;
	}

	public ItemIconRenderer itemRenderer;
	public UITexture itemArtifactTexture;
	public UILabel itemName;
	public UILabel itemCount;
	public UILabel itemWinPrice;
	public UILabel winnerName;
	public UILabel itemWinTime;

	public override void OnShow(UIControler.UIParameter orgParam)
	{
		base.OnShow(orgParam);
		AuctionRecordItemInfo info = (orgParam as Parameter).auctionRecordItemInfo;
		NGUITools.SetActive(itemRenderer.gameObject, !info.IsArtifact);
		NGUITools.SetActive(itemArtifactTexture.gameObject, info.IsArtifact);
		if (info.IsArtifact)
		{
			ArtifactInfo artifactInfo = ConfigManager.inst.DB_Artifact.Get(info.itemArtifactId);
			if (artifactInfo != null)
			{
				BuilderFactory.Instance.HandyBuild(itemArtifactTexture, artifactInfo.ImagePath);
				itemName.text = artifactInfo.Name;
			}
		}
		else
		{
			itemRenderer.ItemId = info.itemId;
			Utils.SetItemName(itemName, info.itemId);
		}
		itemCount.text = "x" + info.itemCount;
		itemWinPrice.text = Utils.FormatThousands(info.itemWinPrice.ToString());
		winnerName.text = Utils.XLAT("exchange_history_winner") + info.winerName;
		itemWinTime.text = new DateTime(1970, 1, 1).AddSeconds(info.itemWinTime).ToString("yyyy-MM-dd HH:mm");
	}

	public void OnCloseHandler()
	{
		UIManager.inst.ClosePopup(ID, null);
	}
}
