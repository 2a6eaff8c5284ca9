/*
 * Tests the timed-chest popups. The small chest popup shows an item and hands it out at once on a
 * tap. The big chest counts down its remaining time and opens only through the server. Tap presses
 * the child named Button, and FlyingReward needs exactly one reward animation, since LINQ Single
 * throws otherwise.
 */
using System.Linq;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class TimerChestTests : GameTest
{
	static ItemRewardInfo FlyingReward()
	{
		return Object.FindObjectsOfType<ItemRewardInfo>().Single();
	}

	[Fact]
	public void ChestPopupShowsTheItemAndCollectsIt()
	{
		Boot();
		TimerChestConfirmPopup popup = (TimerChestConfirmPopup)UIManager.inst.OpenPopup("TimerChest/TimerChestConfirmPopup", new TimerChestConfirmPopup.Parameter { itemId = 30003, itemCount = 3 });
		Assert.Equal("5-Minute Speedup", popup.LB_Name.text);
		Assert.Equal("Speeds up a timer by 5 minutes.", popup.LB_Discription.text);
		Assert.Equal("X 3", popup.LB_Count.text);
		Assert.Equal("item_speedup_5m", popup.TT_Item.mainTexture.name);
		Tap(popup);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Equal("x3", FlyingReward().count.text);
		Assert.Equal("sfx_harvest_timed_chest", AudioManager.Instance.LastSound);
	}

	static void Tap(Popup popup)
	{
		popup.transform.Find("Button").GetComponent<UIButton>().Click();
	}

	static BigTimerChestCollectPopup OpenBigChest()
	{
		// 601 seconds. After 31 frames the label reads 10:00 and after 30 more 09:59, so the test
		// loop moves one second for every thirty frames.
		return (BigTimerChestCollectPopup)UIManager.inst.OpenPopup("TimerChest/BigTimerChestCollectPopup", new BigTimerChestCollectPopup.Parameter { itemId = 30003, itemCount = 2, time = 601 });
	}

	[Fact]
	public void BigChestCountsDownAndOpensOnTheServer()
	{
		// Gives the server a chest to open; without one the open fails, as the last test checks.
		GameServer.Instance.State["big_timer_chest"] = JObject.Parse("{'item_id': 'speedup_5m', 'count': 2}");
		Boot();
		BigTimerChestCollectPopup popup = OpenBigChest();
		bool opened = false;
		popup.onChestOpen = () => opened = true;
		Assert.Equal("5-Minute Speedup", popup.LB_Name.text);
		Assert.Equal("X 2", popup.LB_Count.text);
		Frames(31);
		Assert.Equal("Disappears in 10:00", popup.LB_Discription.text);
		Assert.NotEqual(Color.red, popup.LB_Discription.color);
		Frames(30);
		Assert.Equal("Disappears in 09:59", popup.LB_Discription.text);
		// The label turns red once the time drops under ten minutes.
		Assert.Equal(Color.red, popup.LB_Discription.color);

		Tap(popup);
		Frames(2);
		Assert.Contains("gift:openBigTimerChest", GameServer.Instance.Received.Select(r => r.Key));
		Assert.True(opened);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Equal("x2", FlyingReward().count.text);
		// The two items from the chest are now in the item database.
		Assert.Equal(2, DBManager.inst.DB_Item.Get("speedup_5m").count);
		// Closed, it counts no more.
		string text = popup.LB_Discription.text;
		Frames(31);
		Assert.Equal(text, popup.LB_Discription.text);
	}

	[Fact]
	public void BigChestStaysWhenTheServerHasNoChest()
	{
		Boot();
		BigTimerChestCollectPopup popup = OpenBigChest();
		bool opened = false;
		popup.onChestOpen = () => opened = true;
		Tap(popup);
		Frames(2);
		Assert.False(opened);
		Assert.Same(popup, UIManager.inst.OpenPopups.Single());
		Assert.Empty(Object.FindObjectsOfType<ItemRewardInfo>());
	}
}
