using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	/// <summary>
	/// A part of a dialog as its prefab holds it: a blank T under the owner.
	/// </summary>
	static T Part<T>(Component owner) where T : Component
	{
		return NGUITools.AddChild(owner.gameObject, (GameObject)Resources.Load("Parts/" + typeof(T).Name)).GetComponent<T>();
	}

	/// <summary>
	/// Sets a field that the prefab serializes.
	/// </summary>
	static T With<T>(T part, string field, object value)
	{
		typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(part, value);
		return part;
	}

	static void Labels(Icon template, int count)
	{
		template.labels = new UILabel[count];
		for (int i = 0; i < count; i++)
		{
			GameObject label = new GameObject("Label" + i);
			label.transform.parent = template.transform;
			template.labels[i] = label.AddComponent<UILabel>();
		}
	}

	static T Child<T>(Component part, string name) where T : Component
	{
		return part.transform.Find(name).GetComponent<T>();
	}

	static JObject Last(string action)
	{
		return GameServer.Instance.Received.Last(r => r.Key == action).Value;
	}

	static void Add(string table, string json)
	{
		GameServer.Instance.Table(table).Add(JObject.Parse(json));
	}

	[Fact]
	public void OwnProfileShowsThePlayerAndItsButtonsOpenTheirDialogs()
	{
		Add("local_benefit", "{'id': 'prop_spirit_recover_speed_percent', 'total': 0.2}");
		Add("wonder", "{'world_id': 1, 'state': 'protected'}");
		GameServer.Instance.Record("user", "uid", 10001)["title"] = 2;
		GameServer.Instance.Record("hero", "uid", 10001)["artifacts"] = JObject.Parse("{'1': 301}");
		Boot();
		PlayerProfileDlg dlg = (PlayerProfileDlg)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg");
		dlg.allArtifactSlot = new[] { With(Part<ArtifactSlot>(dlg), "slot", 1) };
		dlg.equipmentSwitchSlots = new[] { Part<EquipmentSwitchSlot>(dlg), Part<EquipmentSwitchSlot>(dlg) };
		Frames(2);
		Assert.Equal(10001L, (long)Last("Player:loadUserAchievement")["uid"]);
		PlayerProfileInfo info = dlg.info;
		Assert.Equal(new[] { "Aldric", "--", "1", "For the realm", "12000", "340" },
			new[] { info.nameValue.text, info.allianceValue.text, info.kingdomValue.text, info.mottoValue.text, info.powerValue.text, info.killValue.text });
		Assert.Equal("Skill Points : 3", dlg.btnLabel1.text);
		Assert.Equal("1", dlg.achievementCount.text);
		// Level 2 starts at 100 experience and level 3 at 300: 150 is 50 of 200.
		Assert.Equal("50/200", dlg.expSlider.contextLable.text);
		Assert.Equal(0.25f, dlg.expSlider.slider.value);
		Assert.Equal("40/100", dlg.vitSlider.contextLable.text);
		// 6 a second with +20% is 7.2, rounded up.
		Assert.Matches(@"^Full in \d\d:\d\d:\d\d \(1/8\)$", dlg.recoverTimeLabel.text);
		Assert.Equal("Marshal", dlg.titleText.text);
		Assert.True(dlg.nominateButton.gameObject.activeSelf);
		Assert.Equal(301, dlg.allArtifactSlot[0].ArtifactId);
		Assert.Equal(new[] { "1", "2" }, dlg.equipmentSwitchSlots.Select(s => s.indexLabel.text));
		Assert.Equal(new[] { true, false }, dlg.equipmentSwitchSlots.Select(s => s.current.activeSelf));

		dlg.OnNominateBtnClick();
		Frames(2);
		Assert.Equal(1, (int)Last("wonder:loadTitleInfo")["target_world_id"]);
		Assert.IsType<KingdomTitleInfoPopup>(UIManager.inst.OpenPopups.Last());
		dlg.OnButtonViewEquipmentEffectClicked();
		Assert.IsType<EquipmentEffectPopup>(UIManager.inst.OpenPopups.Last());
		dlg.OnSettingBtPress();
		Assert.Equal("SystemSettingDlg", UIManager.inst.CurrentDialog.name);
		dlg.OnLeaderBoradBtPress();
		Assert.Equal("LeaderRankBoardDlg", UIManager.inst.CurrentDialog.name);
		dlg.OnMoreInfoClick();
		Assert.IsType<PlayerProfileDlgDetail>(UIManager.inst.CurrentDialog);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AnyPlayersProfileLoadsThatPlayerAndItsAllianceAndMailButtonsWork()
	{
		GameServer.Instance.Record("user", "uid", 10002)["alliance_id"] = 20001;
		Add("alliance", "{'alliance_id': 20001, 'name': 'North', 'acronym': 'NW', 'symbol_code': 5}");
		Boot();
		PlayerProfileDlgDetail dlg = (PlayerProfileDlgDetail)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter { uid = 10002 });
		Labels(dlg.titleTemplate, 1);
		Labels(dlg.contentTemplate, 2);
		PlayerProfileDetailEquipmentSlot weapon = With(Part<PlayerProfileDetailEquipmentSlot>(dlg), "m_EquipmentType", HeroItemType.Weapon);
		dlg.equipmentPanel.slots = new[] { weapon };
		Frames(2);
		Assert.Equal(50002L, (long)Last("player:loadUserProfile")["target_city_id"]);
		Assert.Equal(10002L, (long)Last("Player:loadUserBasicInfo")["target_uid"]);
		Assert.True(dlg.otherView.activeSelf);
		Assert.False(dlg.selfView.activeSelf);
		Assert.Equal(new[] { "Combat", "Troops killed/1200", "Battles won/40" },
			dlg.detailTableOhter.GetComponentsInChildren<Icon>().Select(i => string.Join("/", i.labels.Select(l => l.text))));
		Assert.Equal(new[] { "Brenna", "(NW)North", "30500", "1200" },
			new[] { dlg.info.nameValue.text, dlg.info.allianceValue.text, dlg.info.powerValue.text, dlg.info.killValue.text });
		Assert.Equal("iron_sword", Child<UITexture>(weapon, "m_ItemIcon").mainTexture.name);

		dlg.btn3.Click();
		Assert.IsType<MailComposeDlg>(UIManager.inst.CurrentDialog);
		// Shown again, the dialog keeps its player and wires its buttons anew.
		UIManager.inst.BackToPreDlg();
		Frames(2);
		dlg.btn1.Click();
		Frames(2);
		Assert.Equal(20001L, (long)Last("Alliance:getAllianceDetailInfo")["alliance_id"]);
		Assert.IsType<AllianceJoinAndApplyDialog>(UIManager.inst.CurrentDialog);

		// Closing drops the viewed player's equipment, not the player's own.
		UIManager.inst.CloseDlg();
		Assert.Null(DBManager.inst.GetInventory(BagType.Hero).Get(70003));
		Assert.NotNull(DBManager.inst.GetInventory(BagType.Hero).Get(70001));
		Assert.Empty(Errors);
	}

	[Fact]
	public void KingViewingAPlayerWithoutAllianceInvitesGivesAndNominates()
	{
		JObject me = GameServer.Instance.Record("user", "uid", 10001);
		me["is_king"] = true;
		me["alliance_id"] = 20002;
		Add("alliance", "{'alliance_id': 20002, 'name': 'South', 'members': [{'uid': 10001, 'title': 4}]}");
		Add("wonder", "{'world_id': 1, 'state': 'protected', 'king_uid': 10001}");
		Boot();
		PlayerProfileDlgDetail dlg = (PlayerProfileDlgDetail)UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter { uid = 10002 });
		Frames(2);
		Assert.Equal("Invite", dlg.btnLabel1.text);
		Assert.Equal("Duke", dlg.titleText.text);
		Assert.True(dlg.btnSendWonderGift.gameObject.activeSelf);
		dlg.btn1.Click();
		Assert.IsType<AllianceInviteConfirmPopup>(UIManager.inst.OpenPopups.Last());
		dlg.OnNominateBtnClick();
		Frames(2);
		Assert.IsType<KingdomTitleDlg>(UIManager.inst.CurrentDialog);
		dlg.OnButtonSendWonderGiftClicked();
		Assert.IsType<WonderGiftDlg>(UIManager.inst.CurrentDialog);
		Assert.Empty(Errors);
	}

	[Fact]
	public void EquipmentSlotsShowTheWornItemAndItsTip()
	{
		Boot();
		Transform panel = new GameObject("Panel").transform;
		PlayerProfileEquipmentSlot helmet = With(Part<PlayerProfileEquipmentSlot>(panel), "m_EquipmentType", HeroItemType.Helmet);
		PlayerProfileEquipmentSlot weapon = With(Part<PlayerProfileEquipmentSlot>(panel), "m_EquipmentType", HeroItemType.Weapon);
		Frames(1);
		Assert.Equal("iron_helmet", Child<UITexture>(helmet, "m_ItemIcon").mainTexture.name);
		Assert.Equal("icon_equipment_1", Child<UITexture>(helmet, "m_ItemCategory").mainTexture.name);
		Assert.True(helmet.transform.Find("m_Equipped").gameObject.activeSelf);
		// No weapon worn, but one in the bag: the dot shows.
		Assert.False(weapon.transform.Find("m_Equipped").gameObject.activeSelf);
		Assert.True(weapon.transform.Find("m_Dot").gameObject.activeSelf);

		helmet.OnPressHandler();
		Frames(20);
		Assert.True(ItemTip.Instance.gameObject.activeSelf);
		Assert.Equal(70001, ItemTip.Instance.InventoryItemId);
		helmet.OnReleaseHandler();
		Assert.False(ItemTip.Instance.gameObject.activeSelf);
		helmet.OnClicked();
		Assert.Equal("PlayerEquipmentDlg", UIManager.inst.CurrentDialog.name);

		PlayerProfileDetailEquipmentSlot other = With(Part<PlayerProfileDetailEquipmentSlot>(panel), "m_EquipmentType", HeroItemType.Weapon);
		other.SetData(DBManager.inst.DB_User.Get(10002));
		other.OnClicked();
		Assert.Equal(new[] { 16002L, 70003L, 10002L }, new[] { ItemTip.Instance.ItemId, ItemTip.Instance.InventoryItemId, ItemTip.Instance.Uid });
		other.SetData(DBManager.inst.DB_User.Get(10001));
		Assert.True(other.transform.Find("m_Unequipped").gameObject.activeSelf);
		Assert.Empty(Errors);
	}

	[Fact]
	public void StatsTableReusesItsRows()
	{
		Boot();
		PlayerProfileDetailTableElement table = Part<PlayerProfileDetailTableElement>(new GameObject("Panel").transform);
		table.UpdateUI("Combat", new List<NameValuePair> { new NameValuePair { nameKey = "player_profile_kills", value = "340" }, new NameValuePair { nameKey = "player_profile_power", value = "9" } });
		table.UpdateUI("Power", new List<NameValuePair> { new NameValuePair { nameKey = "player_profile_power", value = "12000" } });
		PlayerProfileLabelPair[] rows = table.GetComponentsInChildren<PlayerProfileLabelPair>(true);
		Assert.Equal("Power", table.titleLabel.text);
		Assert.Equal(2, rows.Length);
		Assert.Equal(new[] { "Power:", "12000" }, new[] { rows[0].nameLabel.text, rows[0].valueLabel.text });
		Assert.False(rows[1].gameObject.activeSelf);
	}
}
