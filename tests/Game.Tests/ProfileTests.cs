/*
 * Checks the player profile dialogs against seeded server tables. Each test adds or edits records,
 * boots, and opens either the own profile or a detail profile for another uid. It then runs frames
 * for the dialog's loads and reads labels, slots and sent requests. Tap and Child find parts by
 * transform path, so a path with a slash reaches a nested part. Last returns the payload of the
 * newest request of one action. Add parses a JSON row into a server table, and it must run before
 * Boot for the row to be loaded.
 */
using System.Collections.Generic;
using System.Linq;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	/// <summary>
	/// Taps the view's part of that name.
	/// </summary>
	static void Tap(Component view, string part)
	{
		view.transform.Find(part).GetComponent<UIButton>().Click();
	}

	/// <summary>
	/// Transform.Find returns null for a missing path, so a wrong name fails here with a null
	/// reference instead of an assertion.
	/// </summary>
	static T Child<T>(Component part, string name) where T : Component
	{
		return part.transform.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// LINQ Last throws when no request of that action arrived yet, which is why tests run frames
	/// before calling it.
	/// </summary>
	static JObject Last(string action)
	{
		return GameServer.Instance.Received.Last(r => r.Key == action).Value;
	}

	static void Add(string table, string json)
	{
		GameServer.Instance.Table(table).Add(JObject.Parse(json));
	}

	[Fact]
	public void OwnProfileShowsThePlayerAndItsButtonsOpenTheirViews()
	{
		Add("local_benefit", "{'id': 'prop_spirit_recover_speed_percent', 'total': 0.2}");
		Add("wonder", "{'world_id': 1, 'state': 'protected'}");
		// The title set here is the one shown as Marshal below.
		GameServer.Instance.Record("user", "uid", 10001)["title"] = 2;
		GameServer.Instance.Record("hero", "uid", 10001)["artifacts"] = JObject.Parse("{'1': 301}");
		Boot();
		PlayerProfileDlg dlg = (PlayerProfileDlg)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg", null, true, true, true);
		Frames(2);
		// The own profile asks for achievements with the player's own uid.
		Assert.Equal(10001L, (long)Last("Player:loadUserAchievement")["uid"]);
		PlayerProfileInfo info = dlg.info;
		Assert.Equal(new[] { "Aldric", "--", "1", "For the realm", "12000", "340" },
			new[] { info.nameValue.text, info.allianceValue.text, info.kingdomValue.text, info.mottoValue.text, info.powerValue.text, info.killValue.text });
		Assert.Equal("Skill Points : 3", dlg.btnLabel1.text);
		Assert.Equal("1", dlg.achievementCount.text);
		// Level 2 starts at 100 experience and level 3 at 300: 150 is 50 of 200.
		Assert.Equal("50/200", dlg.expSlider.contextLable.text);
		// The slider holds the same fraction: 50 / 200 = 0.25.
		Assert.Equal(0.25f, dlg.expSlider.slider.value);
		Assert.Equal("40/100", dlg.vitSlider.contextLable.text);
		// 6 a second with +20% is 7.2, rounded up.
		Assert.Matches(@"^Full in \d\d:\d\d:\d\d \(1/8\)$", dlg.recoverTimeLabel.text);
		Assert.Equal("Marshal", dlg.titleText.text);
		// Only the first artifact slot holds the artifact seeded on the hero; empty slots read 0.
		Assert.Equal(new[] { 301, 0, 0 }, dlg.allArtifactSlot.Select(s => s.ArtifactId));
		Assert.Equal(new[] { "1", "2" }, dlg.equipmentSwitchSlots.Select(s => s.indexLabel.text));
		Assert.Equal(new[] { true, false }, dlg.equipmentSwitchSlots.Select(s => s.current.activeSelf));
		PlayerProfileEquipmentSlot helmet = Child<PlayerProfileEquipmentSlot>(dlg, "Helmet");
		Assert.Equal("iron_helmet", Child<UITexture>(helmet, "m_ItemIcon").mainTexture.name);
		Assert.Equal("icon_equipment_1", Child<UITexture>(helmet, "m_ItemCategory").mainTexture.name);
		// No weapon worn, but one in the bag: the dot shows.
		Assert.True(Child<Transform>(dlg, "Weapon/m_Dot").gameObject.activeSelf);
		Assert.False(Child<Transform>(dlg, "Armor/m_Dot").gameObject.activeSelf);

		dlg.nominateButton.Click();
		Frames(2);
		Assert.Equal(1, (int)Last("wonder:loadTitleInfo")["target_world_id"]);
		Assert.IsType<KingdomTitleInfoPopup>(UIManager.inst.OpenPopups.Last());
		Tap(dlg, "EquipmentEffectButton");
		Assert.IsType<EquipmentEffectPopup>(UIManager.inst.OpenPopups.Last());
		// Each pair is a button path and the name of the dialog it opens; BackToPreDlg returns to
		// the profile so the next tap finds its button again.
		foreach (string[] tap in new[] { new[] { "SettingButton", "SystemSettingDlg" }, new[] { "LeaderBoardButton", "LeaderRankBoardDlg" },
			new[] { "Helmet", "PlayerEquipmentDlg" }, new[] { "MoreInfoButton", "PlayerProfileDlgDetail" } })
		{
			Tap(dlg, tap[0]);
			Assert.Equal(tap[1], UIManager.inst.CurrentDialog.name);
			UIManager.inst.BackToPreDlg();
		}
		Assert.Empty(Errors);
	}

	[Fact]
	public void PlayersProfileLoadsByUidRefillsItsStatsShowsItsEquipmentAndItsButtonsWork()
	{
		GameServer.Instance.Record("user", "uid", 10002)["alliance_id"] = 20001;
		Add("alliance", "{'alliance_id': 20001, 'name': 'North', 'acronym': 'NW', 'symbol_code': 5}");
		Boot();
		// The Parameter's uid selects which player the detail dialog shows.
		PlayerProfileDlgDetail dlg = (PlayerProfileDlgDetail)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter { uid = 10002 }, true, true, true);
		Frames(2);
		// The profile request carries the viewed player's city id, not the uid.
		Assert.Equal(50002L, (long)Last("player:loadUserProfile")["target_city_id"]);
		Assert.Equal(10002L, (long)Last("Player:loadUserBasicInfo")["target_uid"]);
		Assert.True(dlg.otherView.activeSelf);
		Assert.False(dlg.selfView.activeSelf);
		string[] stats = { "Combat", "Troops killed/1200", "Battles won/40" };
		// Each row's labels are joined with a slash: the title row has one label, each value row
		// two.
		Assert.Equal(stats, dlg.detailTableOhter.GetComponentsInChildren<Icon>(true).Select(i => string.Join("/", i.labels.Select(l => l.text))));
		Assert.Equal(new[] { "Brenna", "(NW)North", "30500", "1200" },
			new[] { dlg.info.nameValue.text, dlg.info.allianceValue.text, dlg.info.powerValue.text, dlg.info.killValue.text });
		Assert.Equal(301, dlg.allArtifactSlot[0].ArtifactId);
		// Panel slots are ordered by HeroItemType, offset by one.
		PlayerProfileDetailEquipmentSlot weapon = dlg.equipmentPanel.slots[(int)HeroItemType.Weapon - 1];
		Assert.Equal("iron_sword", Child<UITexture>(weapon, "m_ItemIcon").mainTexture.name);
		Assert.True(Child<Transform>(dlg.equipmentPanel, "Helmet/m_Unequipped").gameObject.activeSelf);
		weapon.GetComponent<UIButton>().Click();
		// Tapping a worn slot fills the tip with the item id, the inventory item id and the
		// owner's uid.
		Assert.Equal(new[] { 16002L, 70003L, 10002L }, new[] { ItemTip.Instance.ItemId, ItemTip.Instance.InventoryItemId, ItemTip.Instance.Uid });

		dlg.btn3.Click();
		Assert.IsType<MailComposeDlg>(UIManager.inst.CurrentDialog);
		// Shown again, the dialog loads its player anew, refills its table and wires its buttons anew.
		UIManager.inst.BackToPreDlg();
		Frames(2);
		// The same rows come back, so showing the dialog again leaves no extra or duplicate rows.
		Assert.Equal(stats, dlg.detailTableOhter.GetComponentsInChildren<Icon>(true).Select(i => string.Join("/", i.labels.Select(l => l.text))));
		dlg.btn1.Click();
		Frames(2);
		Assert.Equal(20001L, (long)Last("Alliance:getAllianceDetailInfo")["alliance_id"]);
		Assert.IsType<AllianceJoinAndApplyDialog>(UIManager.inst.CurrentDialog);

		// Closing drops the viewed player's equipment, not the player's own.
		UIManager.inst.BackToPreDlg();
		Tap(dlg, "CloseButton");
		Assert.Equal(0, UIManager.inst.dialogStackCount);
		// 70003 is the viewed player's weapon and 70001 the own helmet, so only the other player's
		// items are dropped.
		Assert.Null(DBManager.inst.GetInventory(BagType.Hero).Get(70003));
		Assert.NotNull(DBManager.inst.GetInventory(BagType.Hero).Get(70001));
		Assert.Empty(Errors);
	}

	[Fact]
	public void OwnProfileWithoutAHeroRecordShowsAndTicks()
	{
		// Removes the hero record, so the own profile must load and update with no hero data.
		GameServer.Instance.Table("hero").Remove(GameServer.Instance.Record("hero", "uid", 10001));
		Boot();
		UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg", null, true, true, true);
		// Forty frames give the dialog's per-frame updates many runs against the missing hero.
		Frames(40);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PlayersProfileShownAgainAfterThePlayerJoinedAnAllianceOpensIt()
	{
		Boot();
		PlayerProfileDlgDetail dlg = (PlayerProfileDlgDetail)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter { uid = 10002 }, true, true, true);
		Frames(2);
		dlg.btn3.Click();
		// The alliance appears while the mail dialog covers the profile, so only a reload when
		// shown again can see it.
		GameServer.Instance.Record("user", "uid", 10002)["alliance_id"] = 20001;
		Add("alliance", "{'alliance_id': 20001, 'name': 'North', 'acronym': 'NW'}");
		UIManager.inst.BackToPreDlg();
		Frames(2);
		dlg.btn1.Click();
		Frames(2);
		Assert.IsType<AllianceJoinAndApplyDialog>(UIManager.inst.CurrentDialog);
	}

	/// <summary>
	/// Presses the slot as the UI camera does, holds it a second, and releases it: whether the tip
	/// showed at once, and the item it showed after the hold.
	/// </summary>
	static long[] Hold(Component slot)
	{
		// Sent through the UI camera as a real press would be, not as a button click.
		UICamera.Notify(slot.gameObject, "OnPress", true);
		Frames(1);
		bool atOnce = ItemTip.Instance.gameObject.activeSelf;
		Frames(30);
		// The first element is 1 or 0 for a tip at press. The second is the item id only if the
		// tip still shows after the hold. The third is the inventory id the tip holds. {0, 16001,
		// 70001} means no tip at press, then the helmet's item.
		long[] shown = { atOnce ? 1 : 0, ItemTip.Instance.gameObject.activeSelf ? ItemTip.Instance.ItemId : 0, ItemTip.Instance.InventoryItemId };
		UICamera.Notify(slot.gameObject, "OnPress", false);
		Assert.False(ItemTip.Instance.gameObject.activeSelf);
		return shown;
	}

	[Fact]
	public void AWornSlotHeldShowsItsItemsTipUntilReleasedInOwnAndOthersProfiles()
	{
		Boot();
		PlayerProfileDlg own = (PlayerProfileDlg)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg", null, true, true, true);
		Frames(2);
		Assert.Equal(new long[] { 0, 16001, 70001 }, Hold(Child<PlayerProfileEquipmentSlot>(own, "Helmet")));
		PlayerProfileDlgDetail other = (PlayerProfileDlgDetail)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter { uid = 10002 }, true, true, true);
		Frames(2);
		// Uses the same weapon slot as the detail test, now held instead of tapped.
		Assert.Equal(new long[] { 0, 16002, 70003 }, Hold(other.equipmentPanel.slots[(int)HeroItemType.Weapon - 1]));
		Assert.Empty(Errors);
	}

	[Fact]
	public void KingViewingAPlayerWithoutAllianceInvitesGivesAndNominates()
	{
		JObject me = GameServer.Instance.Record("user", "uid", 10001);
		me["is_king"] = true;
		me["alliance_id"] = 20002;
		// The viewer is king and in an alliance while the viewed player has none, so the first
		// button reads Invite.
		Add("alliance", "{'alliance_id': 20002, 'name': 'South', 'members': [{'uid': 10001, 'title': 4}]}");
		Add("wonder", "{'world_id': 1, 'state': 'protected', 'king_uid': 10001}");
		Boot();
		PlayerProfileDlgDetail dlg = (PlayerProfileDlgDetail)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter { uid = 10002 }, true, true, true);
		Frames(2);
		Assert.Equal("Invite", dlg.btnLabel1.text);
		Assert.Equal("Duke", dlg.titleText.text);
		dlg.btn1.Click();
		Assert.IsType<AllianceInviteConfirmPopup>(UIManager.inst.OpenPopups.Last());
		dlg.nominateButton.Click();
		Frames(2);
		Assert.IsType<KingdomTitleDlg>(UIManager.inst.CurrentDialog);
		UIManager.inst.BackToPreDlg();
		Frames(2);
		dlg.btnSendWonderGift.Click();
		Assert.IsType<WonderGiftDlg>(UIManager.inst.CurrentDialog);
		Assert.Empty(Errors);
	}

	[Fact]
	public void StatsTableFindsItsHiddenRowsAgain()
	{
		Boot();
		// Instantiates the table prefab on its own, outside any dialog.
		PlayerProfileDetailTableElement table = ((GameObject)Object.Instantiate(Resources.Load("Prefab/UI/Dialogs/PlayerProfile/PlayerProfileDetailTableElement"))).GetComponent<PlayerProfileDetailTableElement>();
		NameValuePair kills = new NameValuePair { nameKey = "player_profile_kills", value = "340" };
		// Three rows first, then one: the two rows left over must be hidden, not destroyed.
		table.UpdateUI("Combat", new List<NameValuePair> { kills, kills, kills });
		table.UpdateUI("Power", new List<NameValuePair> { new NameValuePair { nameKey = "player_profile_power", value = "12000" } });
		// Passing true includes inactive rows, so the hidden ones are counted too.
		PlayerProfileLabelPair[] rows = table.GetComponentsInChildren<PlayerProfileLabelPair>(true);
		Assert.Equal("Power", table.titleLabel.text);
		Assert.Equal(new[] { "Power:", "12000" }, new[] { rows[0].nameLabel.text, rows[0].valueLabel.text });
		Assert.Equal(new[] { true, false, false }, rows.Select(r => r.gameObject.activeSelf));
		table.UpdateUI("Combat", new List<NameValuePair> { kills, kills, kills });
		// Still three rows: the hidden ones are reused and no new ones are added.
		Assert.Equal(3, table.GetComponentsInChildren<PlayerProfileLabelPair>(true).Length);
	}
}
