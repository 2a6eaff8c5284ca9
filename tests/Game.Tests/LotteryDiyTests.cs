/*
 * Drives the lucky-draw dialog end to end. Each test edits the server's lottery state, boots, and
 * opens the dialog from its entry. It then presses or clicks cards through the UI camera and
 * checks labels, server requests, rewards and sounds. Open stores the dialog in m_Dlg, which Card
 * reads, so Open must run before Card, and a test that reopens the dialog must set m_Dlg again.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class LotteryDiyTests : GameTest
{
	LotteryDiyPlayDlg m_Dlg;

	/// <summary>
	/// Boots and opens the lucky draw from its entry.
	/// </summary>
	LotteryDiyPlayDlg Open()
	{
		Boot();
		LotteryDiyPayload.Instance.ShowFirstLotteryScene();
		RunUntil(() => UIManager.inst.CurrentDialog is LotteryDiyPlayDlg);
		return m_Dlg = (LotteryDiyPlayDlg)UIManager.inst.CurrentDialog;
	}

	/// <summary>
	/// Picks the card renderer by its position among the table's children, so index 0 is the first
	/// card shown.
	/// </summary>
	LotteryDiyItemRendererEx Card(int index)
	{
		return m_Dlg.table.GetComponentsInChildren<LotteryDiyItemRendererEx>()[index];
	}

	/// <summary>
	/// Live server state: edits made here before Open decide what the dialog loads.
	/// </summary>
	static JObject Lottery
	{
		get { return (JObject)GameServer.Instance.State["lottery"]; }
	}

	[Fact]
	public void LuckyDrawShowsItsCardsAndPlaysOne()
	{
		Open();
		Assert.Equal("Lucky Draw", m_Dlg.panelTitle.text);
		Assert.Equal("3", m_Dlg.currentPropsCountText.text);
		Assert.Equal(new[] { "x2", "x1", "x1" }, m_Dlg.table.GetComponentsInChildren<LotteryDiyItemRendererEx>().Select(c => c.countLabel.text));
		Assert.True(m_Dlg.freeBadgeNode.activeSelf);

		// A press only shows the card's tip and sends nothing to the server.
		UICamera.Notify(Card(1).gameObject, "OnPress", true);
		Assert.Equal("100 Gold", m_Dlg.itemName.text);
		Assert.Equal("Gives 100 gold.", m_Dlg.itemDetail.text);
		Assert.True(m_Dlg.itemTipsNode.activeSelf);

		// Card 2 gives 100 gold and 2 bonus tokens for 1 token.
		UICamera.Notify(Card(1).gameObject, "OnClick", null);
		Assert.False(m_Dlg.itemTipsNode.activeSelf);
		RunUntil(() => Card(1).pickedMark.activeSelf);
		// The server counts cards from 1, so Card(1) is sent as index 2.
		Assert.Equal(2, (int)GameServer.Instance.Received.Last(r => r.Key == "LotteryDiy:play").Value["index"]);
		// Three tokens, one spent and two won: 3 - 1 + 2 = 4.
		Assert.Equal("4", m_Dlg.currentPropsCountText.text);
		Assert.Equal("x1", RewardsCollectionAnimator.Instance.GetComponentsInChildren<ItemRewardInfo>().Single().count.text);
		Assert.Equal("sfx_city_casino_turn", AudioManager.Instance.LastSound);
		RunUntil(() => m_Dlg.rewardPropsTexture.gameObject.activeSelf);
		Assert.Equal("2", m_Dlg.rewardPropsCountText.text);
		Assert.False(m_Dlg.specialQuestionMarkNode.activeSelf);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LuckyDrawClaimsTheFreeRewardAndOffersAnotherRoundAtTheEnd()
	{
		// Items keyed 1 and 2 are picked, which leaves only the third card, Card(2), so one click
		// ends the round.
		Lottery["items"]["1"]["picked"] = true;
		Lottery["items"]["2"]["picked"] = true;
		Open();
		m_Dlg.freeBadgeNode.transform.parent.GetComponent<UIButton>().Click();
		RunUntil(() => UIManager.inst.OpenPopups.Count > 0);
		LotteryDiyFreeRewardPopup free = (LotteryDiyFreeRewardPopup)UIManager.inst.OpenPopups.Single();
		free.claimButton.Click();
		RunUntil(() => !m_Dlg.freeBadgeNode.activeSelf);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Equal(1, ItemBag.Instance.GetItemCount("item_speedup_1h"));

		// The last card ends the round.
		UICamera.Notify(Card(2).gameObject, "OnClick", null);
		RunUntil(() => UIManager.inst.OpenPopups.Count > 0);
		LotteryDiyConfirmPopup done = (LotteryDiyConfirmPopup)UIManager.inst.OpenPopups.Single();
		Assert.Equal("Lucky Draw Complete", done.titleLabel.text);
		Assert.Equal("Try Again", done.buttonLabel.text);

		// Cleared before the button reloads the dialog, so the new dialog loads an unpicked round.
		foreach (JProperty card in ((JObject)Lottery["items"]).Properties())
		{
			card.Value["picked"] = false;
		}
		done.okayButton.Click();
		RunUntil(() => UIManager.inst.CurrentDialog != m_Dlg);
		m_Dlg = (LotteryDiyPlayDlg)UIManager.inst.CurrentDialog;
		RunUntil(() => !Card(2).pickedMark.activeSelf);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Empty(Errors);
	}

	[Fact]
	public void CardIsNotPlayedWithTooFewTokens()
	{
		// Four tokens needed against the three held, so no card may be played.
		Lottery["need"] = 4;
		Open();
		Assert.Equal(Color.red, Card(0).propsTipsLabel.color);
		UICamera.Notify(Card(0).gameObject, "OnClick", null);
		Frames(3);
		Assert.DoesNotContain("LotteryDiy:play", GameServer.Instance.Received.Select(r => r.Key));
		Assert.False(Card(0).pickedMark.activeSelf);
	}
}
