// The prefabs of the leaderboards, the player profiles and the account popups.
using System.Reflection;
using UI;
using UnityEngine;

public static partial class Program
{
	static void RegisterProfilePrefabs()
	{
		// The label pair prefab needs only its own component, with no parts or handlers, so it is
		// registered directly rather than through Prefab<T>.
		Resources.RegisterPrefab("Prefab/UI/Dialogs/PlayerProfile/LabelPair", typeof(PlayerProfileLabelPair));
		RegisterLeaderBoardPrefabs();
		RegisterPlayerProfilePrefabs();
		RegisterAccountPrefabs();
	}

	static void RegisterLeaderBoardPrefabs()
	{
		// The menu of the boards, that the profile opens with the board type.
		LeaderBoardDlg menu = Prefab<LeaderBoardDlg>(UIManager.DIALOG_ROOT + "LeaderBoard/LeaderRankBoardDlg");
		// The option row is made a part of the menu, with its click calling its own handler. It is
		// then switched off and stored as itemTemplate, so the template itself never shows in the
		// prefab.
		OptionItem option = Part<OptionItem>(menu, "OptionItem");
		OnClick(option, option, "OnOptionItemClicked");
		option.gameObject.SetActive(false);
		menu.itemTemplate = option.gameObject;
		// Arguments alternate name and handler, and handler names stand as spelled. An odd count
		// would make NamedButtons read past the end of the array.
		NamedButtons(menu, "BackButton", "OnBckBtnClicked", "CloseButton", "OnCloseBtnClicked");

		LeaderBoardDetailDlg board = Prefab<LeaderBoardDetailDlg>(UIManager.DIALOG_ROOT + "LeaderBoard/LeaderBoardDetailDlg");
		LeaderDetailItem row = Part<LeaderDetailItem>(board, "LeaderDetailItem");
		// The backgrounds of ranks 1, 2 and 3, then of odd and of even ranks.
		row.bgs = new UISprite[5];
		// bgs[i] is the child Background{i}, so index 0 is Background0 and index 4 is Background4.
		for (int i = 0; i < row.bgs.Length; i++)
		{
			row.bgs[i] = Part<UISprite>(row, "Background" + i);
		}
		// The row is wired and then hidden, the same way as the menu's option template.
		OnClick(row, row, "OnItemClicked");
		row.gameObject.SetActive(false);
		board.itemTemplate = row.gameObject;
		// backBt and closeBt are fields that already point at objects, so OnClick wires those
		// objects, adding a UIButton where one is missing. They are not created as new named
		// parts.
		OnClick(board.backBt, board, "OnBckBtnClicked");
		OnClick(board.closeBt, board, "OnCloseBtnClicked");

		LeaderBoardPlayerInfo info = Prefab<LeaderBoardPlayerInfo>(UIManager.POPUP_ROOT + "LeaderBoard/LeaderBoardPlayerInfo");
		OnClick(info.blockBtn, info, "OnBlockBtnClicked");
		OnClick(info.lookupBtn, info, "OnLookUpBtnClicked");
		OnClick(info.emailBtn, info, "OnEmailBtnClicked");
		// Only the close button has no field, so only it goes through NamedButtons.
		NamedButtons(info, "CloseButton", "OnCloseBtnClicked");
	}

	static void RegisterPlayerProfilePrefabs()
	{
		PlayerProfileDlg profile = Prefab<PlayerProfileDlg>(UIManager.DIALOG_ROOT + "PlayerProfile/PlayerProfileDlg");
		// Gives Artifact1 to Artifact3, whose slot numbers are 1 to 3.
		profile.allArtifactSlot = ProfileArtifactSlots(profile);
		profile.equipmentSwitchSlots = new[] { Part<EquipmentSwitchSlot>(profile, "EquipmentSwitch1"), Part<EquipmentSwitchSlot>(profile, "EquipmentSwitch2") };
		// Each type from Helmet through Amulet gets a part named after it. The loop relies on the
		// enum's values being consecutive between those two.
		for (HeroItemType type = HeroItemType.Helmet; type <= HeroItemType.Amulet; type++)
		{
			ProfileEquipmentSlot<PlayerProfileEquipmentSlot>(profile, type);
		}
		OnClick(profile.nominateButton, profile, "OnNominateBtnClick");
		// Eleven name and handler pairs, each creating a part with that name on the dialog.
		NamedButtons(profile, "BackButton", "OnBackBtnClick", "CloseButton", "OnCloseBtnClick", "MoreInfoButton", "OnMoreInfoClick",
			"SkillButton", "OnSkillBtnClick", "BoostButton", "OnBoostBtnClick", "MottoButton", "OnChangeMottoBtnClick",
			"RenameButton", "OnRenameBtnClick", "SettingButton", "OnSettingBtPress", "AchievementButton", "OnAchievementBtPress",
			"LeaderBoardButton", "OnLeaderBoradBtPress", "EquipmentEffectButton", "OnButtonViewEquipmentEffectClicked");

		PlayerProfileDlgDetail detail = Prefab<PlayerProfileDlgDetail>(UIManager.DIALOG_ROOT + "PlayerProfile/PlayerProfileDlgDetail");
		// The content template's labels are Name at index 0 and Value at index 1, in that order.
		detail.titleTemplate.labels = new[] { Part<UILabel>(detail.titleTemplate, "Title") };
		detail.contentTemplate.labels = new[] { Part<UILabel>(detail.contentTemplate, "Name"), Part<UILabel>(detail.contentTemplate, "Value") };
		detail.titleTemplate.gameObject.SetActive(false);
		detail.contentTemplate.gameObject.SetActive(false);
		// The array is sized by Amulet's value and indexed by type minus one, so it fills only
		// when Helmet is 1 and the values have no gaps. With Helmet at 1 and Amulet at 6, for
		// example, six slots fill indexes 0 to 5.
		detail.equipmentPanel.slots = new PlayerProfileDetailEquipmentSlot[(int)HeroItemType.Amulet];
		for (HeroItemType type = HeroItemType.Helmet; type <= HeroItemType.Amulet; type++)
		{
			detail.equipmentPanel.slots[(int)type - 1] = ProfileEquipmentSlot<PlayerProfileDetailEquipmentSlot>(detail.equipmentPanel, type);
		}
		detail.allArtifactSlot = ProfileArtifactSlots(detail);
		OnClick(detail.nominateButton, detail, "OnNominateBtnClick");
		OnClick(detail.btnSendWonderGift, detail, "OnButtonSendWonderGiftClicked");
		NamedButtons(detail, "BackButton", "OnBackBtnClick", "CloseButton", "OnCloseBtnClick", "RenameButton", "OnRenameBtnClick",
			"PortraitButton", "OnChangePortraitClick", "MottoButton", "OnChangeMottoBtnClick");
	}

	/// <summary>
	/// The hero's artifact slots, numbered from 1.
	/// </summary>
	static ArtifactSlot[] ProfileArtifactSlots(Component profile)
	{
		// i = 0 gives the part "Artifact1" with slot 1, and i = 2 gives "Artifact3" with slot 3.
		ArtifactSlot[] slots = new ArtifactSlot[3];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = Part<ArtifactSlot>(profile, "Artifact" + (i + 1));
			slots[i].slot = i + 1;
		}
		return slots;
	}

	/// <summary>
	/// The equipment slot of that type, named after it: a click and a press held on it show its
	/// item's tip, the release hides it.
	/// </summary>
	static T ProfileEquipmentSlot<T>(Component owner, HeroItemType type) where T : MonoBehaviour
	{
		// The part is named by the enum's name, such as "Helmet".
		T slot = Part<T>(owner, type.ToString());
		// GetField on typeof(T) finds only a private instance field declared on T itself. If T has
		// no such field, GetField returns null and SetValue throws.
		typeof(T).GetField("m_EquipmentType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(slot, type);
		OnClick(slot, slot, "OnClicked");
		// UIEventTrigger is added beside the UIButton, so a press and a release reach the slot
		// separately from its click.
		Resources.AddToPrefab(slot.gameObject, typeof(UIEventTrigger));
		slot.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(slot, "OnPressHandler"));
		slot.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(slot, "OnReleaseHandler"));
		return slot;
	}

	static void RegisterAccountPrefabs()
	{
		AccountManagementPopup management = Prefab<AccountManagementPopup>(UIManager.POPUP_ROOT + "Account/AccountManagementPopup");
		// Each service's bind and unbind buttons call the same handler, so telling bind from
		// unbind is left to that handler.
		OnClick(management.bindFb, management, "OnBindFB");
		OnClick(management.unbindFb, management, "OnBindFB");
		OnClick(management.bindGp, management, "OnBindGooglePlus");
		OnClick(management.unbindGp, management, "OnBindGooglePlus");
		OnClick(management.bindGC, management, "OnBindGC");
		OnClick(management.unbindGC, management, "OnBindGC");
		OnClick(management.bindVk, management, "OnBindVk");
		OnClick(management.unbindVk, management, "OnBindVk");
		OnClick(management.bindWeChat, management, "OnBindWeChat");
		OnClick(management.unbindWeChat, management, "OnBindWeChat");
		OnClick(management.bindEmail, management, "OnBindEmail");
		OnClick(management.unbindEmail, management, "OnBindEmail");
		NamedButtons(management, "HelpButton", "OnHelp", "CloseButton", "OnCloseHandler");

		AccountSwitchPopup switchPopup = Prefab<AccountSwitchPopup>(UIManager.POPUP_ROOT + "Account/AccountSwitchPopup");
		// Five sign-in buttons, each calling its own handler on the switch popup.
		OnClick(switchPopup.fbButton, switchPopup, "OnFB");
		OnClick(switchPopup.gpButton, switchPopup, "OnGooglePlay");
		OnClick(switchPopup.gcButton, switchPopup, "OnGC");
		OnClick(switchPopup.vkButton, switchPopup, "OnVK");
		OnClick(switchPopup.wechatButton, switchPopup, "OnWechat");
		NamedButtons(switchPopup, "CloseButton", "OnCloseHandler");

		BindAccountPopup reminder = Prefab<BindAccountPopup>(UIManager.POPUP_ROOT + "Account/BindAccountPopup");
		// The reminder has only named parts: a bind button and a close button.
		NamedButtons(reminder, "BindButton", "OnBindHandler", "CloseButton", "OnCloseHandler");
	}
}
