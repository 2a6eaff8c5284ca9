// The prefabs of the achievements, the timed events, the auction hall, the furnace and the lucky draw.
using UnityEngine;
using UI;

public static partial class Program
{
	static void RegisterEventPrefabs()
	{
		RegisterAchievementPrefabs();
		RegisterActivityPrefabs();
		RegisterAuctionPrefabs();
		RegisterFurnacePrefabs();
		RegisterLotteryDiyPrefabs();
	}

	/// <summary>
	/// The achievement list and its row: five stars, the claim button.
	/// </summary>
	static void RegisterAchievementPrefabs()
	{
		AchievementItemRenderer row = Prefab<AchievementItemRenderer>("Prefab/UI/Achievement/AchievementItemRenderer");
		row.stars.stars = new GameObject[5];
		for (int i = 0; i < row.stars.stars.Length; i++)
		{
			row.stars.stars[i] = Resources.AddPart(row.stars.noramls, "Star" + i);
		}
		OnClick(row.claim, row, "OnClaimHandler");
		Prefab<AchievementDlg>(UIManager.DIALOG_ROOT + "Achievement/AchievementDlg").itemPrefab = row;
	}

	/// <summary>
	/// The timed event's detail (its six tab labels, the tabs Tab_0..Tab_2 of toggle group 5, the
	/// first on, the rank history buttons on the rank tabs), its rank popup and the event banner.
	/// </summary>
	static void RegisterActivityPrefabs()
	{
		ActivityDetailDlg detail = Prefab<ActivityDetailDlg>(UIManager.DIALOG_ROOT + "Activity/ActivityDetailDlg");
		for (int i = 0; i < 6; i++)
		{
			detail.tabLabels.Add(Part<UILabel>(detail, "TabLabel" + i));
		}
		for (int i = 0; i < 3; i++)
		{
			UIToggle tab = Part<UIToggle>(detail, "Tab_" + i);
			tab.value = i == 0;
			tab.group = 5;
			tab.onChange.Add(new EventDelegate(detail, "SwitchType"));
		}
		OnClick(Resources.AddPart(detail.tab2, "HistoryButton").transform, detail, "OnViewRankHistoryBtClick");
		OnClick(Resources.AddPart(detail.tab3, "HistoryButton").transform, detail, "OnTotalRankHistoryBtClick");
		Prefab<TimeLimitActivityRankPopup>(UIManager.POPUP_ROOT + "Activity/ActivityRankPopup");
		ActivityADItem banner = Prefab<ActivityADItem>("Prefab/UI/Activity/ActivityADItem");
		OnClick(banner, banner, "OnClickHandler");
	}

	/// <summary>
	/// The auction hall (the lots and records tabs), its rows and the record popup. The bid button's
	/// label sits on the button, and the bid field and the player's bid in frames of their own, as
	/// the black market shows either side.
	/// </summary>
	static void RegisterAuctionPrefabs()
	{
		AuctionItemRenderer row = Prefab<AuctionItemRenderer>("Prefab/UI/Auction/AuctionItemRenderer");
		row.curBidButtonText.transform.SetParent(row.curBiddingButton.transform, false);
		row.curBiddingInputText.transform.SetParent(row.curBiddingInput.transform, false);
		row.curBiddingInput.transform.SetParent(Resources.AddPart(row.gameObject, "BidFrame").transform, false);
		row.yourBidPriceText.transform.SetParent(Resources.AddPart(row.gameObject, "YourBidFrame").transform, false);
		row.curBiddingInput.onChange.Add(new EventDelegate(row, "OnBiddingAmountInputChange"));
		OnClick(row.curBiddingButton, row, "OnBidButtonPressed");
		AuctionRecordItemRenderer record = Prefab<AuctionRecordItemRenderer>("Prefab/UI/Auction/AuctionRecordItemRenderer");
		OnClick(record, record, "OnRecordItemClicked");

		AuctionHallDlg hall = Prefab<AuctionHallDlg>(UIManager.DIALOG_ROOT + "Auction/AuctionHallDlg");
		hall.itemGrid.transform.SetParent(hall.itemScrollView.transform, false);
		hall.recordGrid.transform.SetParent(hall.recordScrollView.transform, false);
		hall.bar.buttons = new[] { Part<UIButton>(hall.bar, "Tab_0"), Part<UIButton>(hall.bar, "Tab_1") };
		hall.itemPrefab = row;
		hall.recordPrefab = record;
		AuctionHallRecordInfoPopup popup = Prefab<AuctionHallRecordInfoPopup>(UIManager.POPUP_ROOT + "Auction/AuctionHallRecordInfoPopup");
		NamedButtons(popup, "CloseButton", "OnCloseHandler");
	}

	/// <summary>
	/// The furnace: a scroll view holding the list's grid for each of its two tabs, the tab buttons,
	/// the item and reward slot prefabs.
	/// </summary>
	static void RegisterFurnacePrefabs()
	{
		FurnaceItem item = Prefab<FurnaceItem>("Prefab/UI/Furnace/FurnaceItem");
		OnClick(item, item, "OnClickHandler");
		FurnaceReward reward = Prefab<FurnaceReward>("Prefab/UI/Furnace/FurnaceReward");
		OnClick(reward, reward, "OnClickHandler");

		FurnaceItemsDlg furnace = Prefab<FurnaceItemsDlg>(UIManager.DIALOG_ROOT + "Furnace/FurnaceItemsDlg");
		furnace.scrolls = new[] { Part<UIScrollView>(furnace, "Scroll_0"), Part<UIScrollView>(furnace, "Scroll_1") };
		furnace.contents = new[] { Part<UIGrid>(furnace.scrolls[0], "Content"), Part<UIGrid>(furnace.scrolls[1], "Content") };
		furnace.bar.buttons = new[] { Part<UIButton>(furnace.bar, "Tab_0"), Part<UIButton>(furnace.bar, "Tab_1") };
		furnace.itemPrefab = item;
		furnace.rewards.rewardPrefab = reward;
	}

	/// <summary>
	/// The lucky draw: the card prefab, the bonus count in a frame of its own, the bonus and reset clips, and the
	/// free reward button carrying its badge.
	/// </summary>
	static void RegisterLotteryDiyPrefabs()
	{
		LotteryDiyPlayDlg lottery = Prefab<LotteryDiyPlayDlg>(UIManager.DIALOG_ROOT + "LotteryDiy/LotteryDiyPlayDlg");
		lottery.itemPrefab = Resources.RegisterPrefab("Prefab/UI/LotteryDiy/LotteryDiyItemRendererEx", typeof(LotteryDiyItemRendererEx));
		lottery.rewardPropsCountText.transform.SetParent(Resources.AddPart(lottery.gameObject, "BonusFrame").transform, false);
		lottery.specialPropsAnim.clip = new AnimationClip() { name = "fx_SurpriseItem_ain", length = 1f };
		lottery.specialPropsAnim.AddClip(new AnimationClip() { name = "fx_SurpriseItem_reset" }, "fx_SurpriseItem_reset");
		UIButton freeReward = OnClick(Resources.AddPart(lottery.gameObject, "FreeRewardButton").transform, lottery, "OnFreeRewardBtnPressed");
		lottery.freeBadgeNode.transform.SetParent(freeReward.transform, false);
	}
}
