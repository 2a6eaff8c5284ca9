using System.Collections;
using System.Linq;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class FurnaceTests : GameTest
{
	FurnaceItemsDlg m_Dlg;

	FurnaceItemsDlg Open()
	{
		Boot();
		return m_Dlg = (FurnaceItemsDlg)UIManager.inst.OpenDlg("Furnace/FurnaceItemsDlg");
	}

	string[] Counts()
	{
		return m_Dlg.contents[0].GetComponentsInChildren<FurnaceItem>().Select(item => item.count.text).ToArray();
	}

	FurnaceItem Item(int index)
	{
		return m_Dlg.contents[0].GetComponentsInChildren<FurnaceItem>()[index];
	}

	/// <summary>
	/// Taps the item and confirms the share of the held count set on the quantity picker.
	/// </summary>
	static void Pick(FurnaceItem item, float share)
	{
		item.GetComponent<UIButton>().Click();
		ItemUseOrBuyPopup popup = (ItemUseOrBuyPopup)UIManager.inst.OpenPopups.Last();
		popup.slider.value = share;
		popup.confirmButton.Click();
	}

	[Fact]
	public void FurnaceListsEachTabsItemsAndBreaksThePickedOnesDown()
	{
		Open();
		// Tab 0: 3 helmet scrolls and 1 armor scroll; tab 1: 2 sword scrolls.
		Assert.Equal(new[] { "3", "1" }, Counts());
		m_Dlg.bar.buttons[1].Click();
		Assert.Equal(new[] { "2" }, Counts());
		m_Dlg.bar.buttons[0].Click();

		// 2 helmet scrolls give 2 steel each, 1 armor scroll 5.
		Pick(Item(0), 2f / 3f);
		Pick(Item(1), 1f);
		Assert.Equal(new[] { "2", "1" }, Counts());
		FurnaceReward steel = m_Dlg.rewards.grid.GetComponentInChildren<FurnaceReward>();
		Assert.Equal("x9", steel.itemCount.text);

		m_Dlg.rewards.selterButton.Click();
		RunUntil(() => !steel.gameObject.activeSelf);
		JObject request = GameServer.Instance.Received.Last(r => r.Key == "Item:disbandItems").Value;
		Assert.Equal(2, (int)request["items"]["item_scroll_helmet_1"]);
		Assert.Equal(1, (int)request["items"]["item_scroll_armor_2"]);
		// The armor scrolls are gone, the helmet shows what is left.
		Assert.Equal(new[] { "1" }, Counts());
		Assert.Equal(9, ItemBag.Instance.GetItemCount("item_material_steel"));
		Assert.False(m_Dlg.rewards.selterButton.isEnabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TappingARewardDropsItsPicksAndTheItemShowsWhatItHolds()
	{
		Open();
		FurnaceItem helmet = Item(0);
		Pick(helmet, 2f / 3f);
		Assert.True(helmet.selectedGo.activeSelf);
		FurnaceReward steel = m_Dlg.rewards.grid.GetComponentInChildren<FurnaceReward>();
		steel.GetComponent<UIButton>().Click();
		Assert.False(steel.gameObject.activeSelf);
		Assert.False(helmet.selectedGo.activeSelf);
		Assert.False(m_Dlg.rewards.selterButton.isEnabled);
		// A later change of the bag shows the count held, not the dropped pick.
		Hashtable record = new Hashtable { { "item_id", "item_scroll_helmet_1" }, { "count", 5 } };
		DBManager.inst.UpdateDatas(new Hashtable { { "item", new ArrayList { record } } }, null);
		Assert.Equal("5", helmet.count.text);
	}
}
