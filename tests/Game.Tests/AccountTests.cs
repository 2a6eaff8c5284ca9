/*
 * Drives the account screens the way a player would and checks the results. Tests boot the game,
 * open the bind, switch and bind-reminder popups, and click their buttons and confirmation boxes.
 * They then assert which account types are bound, which popups are open, which account the last
 * login request named and that no errors were recorded. The constructor resets the FunplusAccount
 * state. Dispose puts the system language back to English, runs the base teardown and then
 * disposes the account manager singleton.
 */
using System.Linq;
using Funplus;
using I2.Loc;
using UI;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	public AccountTests()
	{
		FunplusAccount.Reset();
	}

	public override void Dispose()
	{
		Application.systemLanguage = SystemLanguage.English;
		base.Dispose();
		AccountManager.Instance.Dispose();
	}

	static void Tap(Component view, string part)
	{
		view.transform.Find(part).GetComponent<UIButton>().Click();
	}

	static ChooseConfirmationBox TopBox()
	{
		return UIManager.inst.OpenPopups.Last() as ChooseConfirmationBox;
	}

	static string LastLoginAccount()
	{
		// Takes the account_id from the newest "Player:loadUserData" request the game server
		// received; Last with a predicate throws if no such request was sent.
		return (string)GameServer.Instance.Received.Last(r => r.Key == "Player:loadUserData").Value["account_id"];
	}

	[Fact]
	public void ManagementPopupBindsAndUnbindsAfterTheWarning()
	{
		// The language is set before Boot, and under Russian the popup is expected to offer VK
		// while the Game Center and WeChat buttons stay hidden.
		Application.systemLanguage = SystemLanguage.Russian;
		Boot();
		AccountManagementPopup popup = (AccountManagementPopup)UIManager.inst.OpenPopup("Account/AccountManagementPopup");
		Assert.True(popup.bindFb.gameObject.activeSelf);
		Assert.False(popup.unbindFb.gameObject.activeSelf);
		Assert.True(popup.bindGp.gameObject.activeSelf);
		Assert.False(popup.bindGC.gameObject.activeSelf);
		Assert.True(popup.bindVk.gameObject.activeSelf);
		Assert.False(popup.bindWeChat.gameObject.activeSelf);

		popup.bindFb.Click();
		popup.bindVk.Click();
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeVK));
		Assert.True(popup.unbindFb.gameObject.activeSelf);
		Assert.False(popup.bindFb.gameObject.activeSelf);

		// Unbinding does not happen at once: a warning box opens and Facebook stays bound until
		// its OK button is clicked, while VK is left bound throughout.
		popup.unbindFb.Click();
		ChooseConfirmationBox box = TopBox();
		Assert.Equal(ScriptLocalization.Get("account_warning_unbind_description"), box.contentLabel.text);
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));
		box.okButton.Click();
		Assert.False(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeVK));
		Assert.True(popup.bindFb.gameObject.activeSelf);
		Tap(popup, "CloseButton");
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Empty(Errors);
	}

	[Fact]
	public void SwitchWarnsTwiceForAnUnboundAccountThenLogsInAsItsPlayerAndSwitchesABoundOneAtOnce()
	{
		GameEngine first = Boot();
		Assert.Equal("Aldric", PlayerData.inst.userData.userName);
		string deviceAccount = AccountManager.Instance.AccountId;
		AccountSwitchPopup popup = (AccountSwitchPopup)UIManager.inst.OpenPopup("Account/AccountSwitchPopup");
		Assert.True(popup.gpButton.gameObject.activeSelf);
		Assert.False(popup.gcButton.gameObject.activeSelf);
		popup.fbButton.Click();
		Assert.Equal(ScriptLocalization.Get("account_warning_not_bound_switch_description"), TopBox().contentLabel.text);
		TopBox().okButton.Click();
		Assert.Equal(ScriptLocalization.Get("account_warning_not_bound_reset_description"), TopBox().contentLabel.text);
		// After a frame the first engine still exists, because only the OK on this second warning
		// starts the switch.
		Frames(1);
		Assert.True(first);
		TopBox().okButton.Click();
		// Waits until the first engine is gone and a new one is ready; the new login must name a
		// different account than the device one, whose player is uid 10002 named "Brenna".
		RunUntil(() => !first && GameEngine.IsReady());
		string fbAccount = LastLoginAccount();
		Assert.NotEqual(deviceAccount, fbAccount);
		Assert.Equal(10002, PlayerData.inst.uid);
		Assert.Equal("Brenna", PlayerData.inst.userData.userName);
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));

		GameEngine second = GameEngine.Instance;
		popup = (AccountSwitchPopup)UIManager.inst.OpenPopup("Account/AccountSwitchPopup");
		// Facebook is already bound now, so the switch starts with no warning box (only the switch
		// popup is open) and logs in to the same Facebook account again.
		popup.fbButton.Click();
		Assert.Single(UIManager.inst.OpenPopups);
		RunUntil(() => !second && GameEngine.IsReady());
		Assert.Equal(fbAccount, LastLoginAccount());
		Assert.Equal("Brenna", PlayerData.inst.userData.userName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BindReminderRunsTheCallersActionOrOpensTheManagementPopup()
	{
		Boot();
		int ran = 0;
		BindAccountPopup.Paramer param = new BindAccountPopup.Paramer() { closeCallBack = () => ran++ };
		// Closing the reminder runs the caller's callback once; the bind button below also runs it
		// and leaves only the management popup open, so ran ends at 2.
		Tap(UIManager.inst.OpenPopup("Account/BindAccountPopup", param), "CloseButton");
		Assert.Equal(1, ran);
		Assert.Empty(UIManager.inst.OpenPopups);

		Tap(UIManager.inst.OpenPopup("Account/BindAccountPopup", param), "BindButton");
		Assert.Equal(2, ran);
		Assert.IsType<AccountManagementPopup>(Assert.Single(UIManager.inst.OpenPopups));
	}

	[Fact]
	public void FailedBindOrUnbindRaisesNoEvent()
	{
		int events = 0;
		AccountManager.Instance.OnBindAccountSuccess += () => events++;
		AccountManager.Instance.OnUnBindAccountSuccess += () => events++;
		// The test does not boot: unbinding an unbound Facebook account and binding it a second
		// time are expected to fail silently, so only the middle bind raises an event and the
		// count is 1.
		AccountManager.Instance.UnBindAccount(FunplusAccountType.FPAccountTypeFacebook);
		AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeFacebook);
		AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeFacebook);
		Assert.Equal(1, events);
	}
}
