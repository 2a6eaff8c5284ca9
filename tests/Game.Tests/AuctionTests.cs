using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class AuctionTests : GameTest
{
	readonly List<AuctionItemRenderer> m_Rows = new List<AuctionItemRenderer>();

	/// <summary>
	/// Boots, loads the public hall, and makes a row of the lot with that id, its input and bid
	/// button wired as the row's prefab wires them.
	/// </summary>
	AuctionItemRenderer OpenHallRow(int lotId)
	{
		Boot();
		AuctionHelper.Instance.ShowAuctionScene(AuctionHelper.AuctionType.PUBLIC_AUCTION);
		Frames(2);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/Auction/AuctionItemRenderer"));
		AuctionItemRenderer row = go.GetComponent<AuctionItemRenderer>();
		row.curBiddingInput.onChange.Add(new EventDelegate(row.OnBiddingAmountInputChange));
		row.curBiddingButton.onClick.Add(new EventDelegate(row.OnBidButtonPressed));
		row.SetData(AuctionHelper.AuctionType.PUBLIC_AUCTION, AuctionHelper.Instance.AuctionItemInfoList.Find(x => x.itemIndex == lotId));
		m_Rows.Add(row);
		return row;
	}

	[Fact]
	public void LoadingTheHallFillsTheCacheAndOpensTheDialogAndRecordsComeNewestFirst()
	{
		Boot();
		AuctionHelper.Instance.ShowAuctionScene(AuctionHelper.AuctionType.PUBLIC_AUCTION);
		Frames(2);
		Assert.IsType<AuctionHallDlg>(UIManager.inst.CurrentDialog);
		List<AuctionItemInfo> lots = AuctionHelper.Instance.GetAuctionItemInfoList();
		Assert.Equal(new[] { 1, 2 }, lots.Select(x => x.itemIndex));
		Assert.Equal(1050, lots[0].itemCurrentPrice + lots[0].itemMinAddAmount);
		Assert.Equal(AuctionHelper.AuctionItemType.PROPS, AuctionHelper.Instance.GetAuctionItemType(lots[0]));
		Assert.Equal(AuctionHelper.AuctionItemType.ARTIFACT, AuctionHelper.Instance.GetAuctionItemType(lots[1]));
		// Only the second lot's top bid is the player's.
		Assert.Equal(new[] { false, true }, lots.Select(x => x.isYourBiddingPrice));

		List<AuctionRecordItemInfo> records = null;
		AuctionHelper.Instance.ShowAuctionRecord(AuctionHelper.AuctionType.PUBLIC_AUCTION, (ok, list) => records = list);
		Frames(2);
		Assert.Equal(new[] { "Brenna", "Aldric" }, records.Select(r => r.winerName));
		Assert.True(records[1].IsArtifact);
		Assert.Empty(Errors);
	}

	[Fact]
	public void RowShowsItemPriceAndTimeLeftTickingEachSecond()
	{
		AuctionItemRenderer row = OpenHallRow(1);
		Assert.Equal("1-Hour Speedup [F0D484]x 5[-]", row.curItemTitle.text);
		Assert.Equal("speedup_1h", row.curItemTexture.mainTexture.name);
		Assert.Equal("1,000", row.curPriceText.text);
		Assert.Equal("50", row.curMinAddAmount.text);
		Assert.Equal("1050", row.curBiddingInput.value);

		int endTime = AuctionHelper.Instance.AuctionItemInfoList[0].itemRemainedTime;
		List<KeyValuePair<int, string>> ticks = new List<KeyValuePair<int, string>>();
		Oscillator.Instance.secondEvent += now => ticks.Add(new KeyValuePair<int, string>(now, row.curLeftTimeText.text));
		Frames(65);
		Assert.True(ticks.Count >= 2);
		foreach (KeyValuePair<int, string> tick in ticks)
		{
			Assert.Equal(TimeSpan.FromSeconds(endTime - tick.Key).ToString(@"hh\:mm\:ss"), tick.Value);
		}
		Assert.NotEqual(ticks[0].Value, ticks[ticks.Count - 1].Value);
	}

	[Fact]
	public void TypedBidIsCheckedConfirmedSentAndShownAsTheNewPrice()
	{
		AuctionItemRenderer row = OpenHallRow(1);
		row.curBiddingInput.value = "1000";
		row.curBiddingButton.Click();
		Assert.Equal("Your bid must be at least 1050.", UIManager.inst.toast.Text);
		Assert.Empty(UIManager.inst.OpenPopups);

		// A cleared field stays empty.
		row.curBiddingInput.value = "";
		Assert.Equal("", row.curBiddingInput.value);

		row.curBiddingInput.value = "1200";
		row.curBiddingButton.Click();
		ChooseConfirmationBox box = Assert.IsType<ChooseConfirmationBox>(UIManager.inst.OpenPopups.Single());
		Assert.Equal("Bid 1,200 on 1-Hour Speedup [F0D484]x 5[-]? Fee: 0.", box.contentLabel.text);
		box.okButton.Click();
		JObject bid = GameServer.Instance.Received.Last(r => r.Key == "auction:bid").Value;
		Assert.Equal(1, (int)bid["auction_id"]);
		Assert.Equal(1200, (long)bid["price"]);
		Assert.Equal(0, (int)bid["type"]);

		Frames(2);
		Assert.Equal("1,200[3FC526] (Bid placed)[-]", row.curPriceText.text);
		// The next bid starts at the new minimum.
		Assert.Equal("1250", row.curBiddingInput.value);
		Assert.Empty(Errors);
	}

	[Fact]
	public void InputOfZeroOrTextBecomesTheMinimumAndTooBigANumberThePlayersGold()
	{
		AuctionItemRenderer row = OpenHallRow(1);
		row.curBiddingInput.value = "0";
		Assert.Equal("1050", row.curBiddingInput.value);
		row.curBiddingInput.value = "lots";
		Assert.Equal("1050", row.curBiddingInput.value);
		row.curBiddingInput.value = "99999999999";
		Assert.Equal("5000", row.curBiddingInput.value);
	}

	[Fact]
	public void BidOnALotThatIsGoneReloadsTheHall()
	{
		AuctionItemRenderer row = OpenHallRow(1);
		((JArray)GameServer.Instance.State["auctions"]["0"]["auction_item"]).RemoveAt(0);
		row.curBiddingButton.Click();
		((ChooseConfirmationBox)UIManager.inst.OpenPopups.Single()).okButton.Click();
		Frames(3);
		Assert.Equal(2, GameServer.Instance.Received.Count(r => r.Key == "auction:getAuction"));
		Assert.Equal(new[] { 2 }, AuctionHelper.Instance.AuctionItemInfoList.Select(x => x.itemIndex));
	}

	[Fact]
	public void RecordRowShowsTimeSinceTheWinAndOpensItsDetails()
	{
		Boot();
		List<AuctionRecordItemInfo> records = null;
		AuctionHelper.Instance.ShowAuctionRecord(AuctionHelper.AuctionType.PUBLIC_AUCTION, (ok, list) => records = list);
		Frames(2);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/Auction/AuctionRecordItemRenderer"));
		AuctionRecordItemRenderer row = go.GetComponent<AuctionRecordItemRenderer>();
		row.SetData(records[1]);
		// Won 93,780 seconds (and the few of the boot) ago.
		Assert.Equal("1d 2h 3m ago", row.itemWinTime.text);
		Assert.Equal("Winner: Aldric", row.winnerName.text);
		Assert.Equal("artifact_dragon_heart", row.itemArtifactTexture.mainTexture.name);
		Assert.False(row.itemRenderer.equipmentItemFrame.gameObject.activeSelf);

		row.OnRecordItemClicked();
		Assert.IsType<AuctionHallRecordInfoPopup>(UIManager.inst.OpenPopups.Single());
	}

	public override void Dispose()
	{
		m_Rows.ForEach(row => row.ClearData());
		base.Dispose();
	}
}
