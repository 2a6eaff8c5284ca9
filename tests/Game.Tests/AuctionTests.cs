/*
 * Runs the public auction hall against the server's lots. It covers the rows, the once-per-second
 * countdown, bids with input checks and a confirmation, a bid on a lot that is gone, and the
 * records tab. OpenHall boots the game, asks the auction helper for the public scene, waits two
 * frames for the lots to load and the hall to open, and returns the hall. Rows reads the rows from
 * the item grid in order. The bid tests rely on the first lot's price of 1,000 and minimum raise
 * of 50, which make the lowest allowed bid 1050.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class AuctionTests : GameTest
{
	/// <summary>
	/// Boots and opens the public hall as the game does: its lots are loaded, then the hall opens.
	/// </summary>
	static AuctionHallDlg OpenHall()
	{
		Boot();
		AuctionHelper.Instance.ShowAuctionScene(AuctionHelper.AuctionType.PUBLIC_AUCTION);
		// Two frames cover the lot request and its reply; only then is the hall expected to be the
		// current dialog.
		Frames(2);
		return Assert.IsType<AuctionHallDlg>(UIManager.inst.CurrentDialog);
	}

	static AuctionItemRenderer[] Rows(AuctionHallDlg hall)
	{
		return hall.itemGrid.GetComponentsInChildren<AuctionItemRenderer>();
	}

	[Fact]
	public void HallShowsARowPerLotTickingEachSecond()
	{
		AuctionHallDlg hall = OpenHall();
		List<AuctionItemInfo> lots = AuctionHelper.Instance.GetAuctionItemInfoList();
		Assert.Equal(AuctionHelper.AuctionItemType.ARTIFACT, AuctionHelper.Instance.GetAuctionItemType(lots[1]));
		// Only the second lot's top bid is the player's.
		Assert.Equal(new[] { false, true }, lots.Select(x => x.isYourBiddingPrice));
		AuctionItemRenderer[] rows = Rows(hall);
		// Rows follow the order of the lot list, and each title carries inline colour tags around
		// its count.
		Assert.Equal(new[] { "1-Hour Speedup [F0D484]x 5[-]", "Dragon Heart [F0D484]x 1[-]" }, rows.Select(r => r.curItemTitle.text));
		AuctionItemRenderer row = rows[0];
		Assert.Equal("speedup_1h", row.curItemTexture.mainTexture.name);
		Assert.Equal("1,000", row.curPriceText.text);
		Assert.Equal("50", row.curMinAddAmount.text);
		// The input starts at price plus minimum raise, 1,000 + 50 = 1050. The price label uses
		// thousands separators and the input does not.
		Assert.Equal("1050", row.curBiddingInput.value);

		int endTime = lots[0].itemEndTime;
		List<KeyValuePair<int, string>> ticks = new List<KeyValuePair<int, string>>();
		// On each tick, the server second passed to the event is stored together with the label
		// text at that moment.
		Oscillator.Instance.secondEvent += now => ticks.Add(new KeyValuePair<int, string>(now, row.curLeftTimeText.text));
		// These frames are expected to span at least two ticks.
		Frames(65);
		Assert.True(ticks.Count >= 2);
		foreach (KeyValuePair<int, string> tick in ticks)
		{
			// Each label must equal the lot's end time minus that tick's second, shown as
			// hh:mm:ss; for example, 3,725 seconds left reads 01:02:05.
			Assert.Equal(TimeSpan.FromSeconds(endTime - tick.Key).ToString(@"hh\:mm\:ss"), tick.Value);
		}
		// The first and last labels must differ, which shows that the text really changed.
		Assert.NotEqual(ticks[0].Value, ticks[ticks.Count - 1].Value);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TypedBidIsCheckedConfirmedSentAndShownAsTheNewPrice()
	{
		AuctionItemRenderer row = Rows(OpenHall())[0];
		row.curBiddingInput.value = "1000";
		row.curBiddingButton.Click();
		// A bid below 1050 shows a toast and opens no confirmation popup.
		Assert.Equal("Your bid must be at least 1050.", UIManager.inst.toast.Text);
		Assert.Empty(UIManager.inst.OpenPopups);

		// A cleared field stays empty.
		row.curBiddingInput.value = "";
		// Unlike 0 or text, an empty value is not replaced by the minimum.
		Assert.Equal("", row.curBiddingInput.value);

		row.curBiddingInput.value = "1200";
		row.curBiddingButton.Click();
		ChooseConfirmationBox box = Assert.IsType<ChooseConfirmationBox>(UIManager.inst.OpenPopups.Single());
		// The confirmation quotes the price with separators and the lot title with its tags.
		Assert.Equal("Bid 1,200 on 1-Hour Speedup [F0D484]x 5[-]? Fee: 0.", box.contentLabel.text);
		box.okButton.Click();
		// Last with a key filter picks out the bid from the other messages, such as the lot loads.
		JObject bid = GameServer.Instance.Received.Last(r => r.Key == "auction:bid").Value;
		Assert.Equal(1, (int)bid["auction_id"]);
		Assert.Equal(1200, (long)bid["price"]);
		Assert.Equal(0, (int)bid["type"]);

		Frames(2);
		// After the reply, the price shows 1,200 marked as the player's bid, and the next input
		// becomes 1,200 + 50 = 1250.
		Assert.Equal("1,200[3FC526] (Bid placed)[-]", row.curPriceText.text);
		// The next bid starts at the new minimum.
		Assert.Equal("1250", row.curBiddingInput.value);
		Assert.Empty(Errors);
	}

	[Fact]
	public void InputOfZeroOrTextBecomesTheMinimumAndTooBigANumberThePlayersGold()
	{
		AuctionItemRenderer row = Rows(OpenHall())[0];
		row.curBiddingInput.value = "0";
		// Zero and non-numeric text both snap to the 1050 minimum.
		Assert.Equal("1050", row.curBiddingInput.value);
		row.curBiddingInput.value = "lots";
		Assert.Equal("1050", row.curBiddingInput.value);
		row.curBiddingInput.value = "99999999999";
		// A number larger than the player's gold is capped at that gold, which the test data sets
		// to 5000.
		Assert.Equal("5000", row.curBiddingInput.value);
	}

	[Fact]
	public void BidOnALotThatIsGoneReloadsTheHall()
	{
		AuctionHallDlg hall = OpenHall();
		((JArray)GameServer.Instance.State["auctions"]["0"]["auction_item"]).RemoveAt(0);
		// The first lot was removed on the server only, so the hall still shows it and the bid
		// goes to a lot the server no longer has.
		Rows(hall)[0].curBiddingButton.Click();
		((ChooseConfirmationBox)UIManager.inst.OpenPopups.Single()).okButton.Click();
		Frames(3);
		// The first getAuction request comes from opening the hall and the second from the reload
		// after the failed bid. The reloaded grid then holds only the remaining lot.
		Assert.Equal(2, GameServer.Instance.Received.Count(r => r.Key == "auction:getAuction"));
		Assert.Equal("Dragon Heart [F0D484]x 1[-]", Rows(hall).Single().curItemTitle.text);
		Assert.Empty(Errors);
	}

	[Fact]
	public void RecordsTabListsTodaysRecordsNewestFirstAndATapOpensTheRecord()
	{
		AuctionHallDlg hall = OpenHall();
		// The second tab button switches to the records view, hiding the lot scroll view.
		hall.bar.buttons[1].Click();
		Frames(2);
		Assert.False(hall.itemScrollView.gameObject.activeSelf);
		AuctionRecordItemRenderer[] rows = hall.recordGrid.GetComponentsInChildren<AuctionRecordItemRenderer>();
		Assert.Equal(new[] { "Winner: Brenna", "Winner: Aldric" }, rows.Select(r => r.winnerName.text));
		// Won 93,780 seconds (and the few of the boot) ago.
		Assert.Equal("1d 2h 3m ago", rows[1].itemWinTime.text);
		Assert.Equal("artifact_dragon_heart", rows[1].itemArtifactTexture.mainTexture.name);
		// An artifact record shows the artifact texture and hides the equipment frame.
		Assert.False(rows[1].itemRenderer.equipmentItemFrame.gameObject.activeSelf);

		rows[1].GetComponent<UIButton>().Click();
		AuctionHallRecordInfoPopup popup = Assert.IsType<AuctionHallRecordInfoPopup>(UIManager.inst.OpenPopups.Single());
		// The popup's labels are read in order: name, count, win price, winner and formatted win
		// time.
		Assert.Equal(new[] { "Dragon Heart", "x1", "15,000", "Winner: Aldric", "2026-05-27 18:23" },
			new[] { popup.itemName, popup.itemCount, popup.itemWinPrice, popup.winnerName, popup.itemWinTime }.Select(l => l.text));
		Assert.Empty(Errors);
	}
}
