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

	/// <summary>
	/// Adds the handler to the button's onClick, as the prefab wires it.
	/// </summary>
	static void Wire(UIButton button, MonoBehaviour target, string method)
	{
		button.onClick.Add(new EventDelegate(target, method));
	}

	static ChooseConfirmationBox TopBox()
	{
		return UIManager.inst.OpenPopups.Last() as ChooseConfirmationBox;
	}

	static string LastLoginAccount()
	{
		return (string)GameServer.Instance.Received.Last(r => r.Key == "Player:loadUserData").Value["account_id"];
	}

	[Fact]
	public void ManagementPopupBindsAndUnbindsAfterTheWarning()
	{
		Application.systemLanguage = SystemLanguage.Russian;
		AccountManagementPopup popup = (AccountManagementPopup)UIManager.inst.OpenPopup("Account/AccountManagementPopup");
		Wire(popup.bindFb, popup, "OnBindFB");
		Wire(popup.unbindFb, popup, "OnBindFB");
		Assert.True(popup.bindFb.gameObject.activeSelf);
		Assert.False(popup.unbindFb.gameObject.activeSelf);
		Assert.True(popup.bindGp.gameObject.activeSelf);
		Assert.False(popup.bindGC.gameObject.activeSelf);
		Assert.True(popup.bindVk.gameObject.activeSelf);
		Assert.False(popup.bindWeChat.gameObject.activeSelf);

		popup.bindFb.Click();
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));
		Assert.True(popup.unbindFb.gameObject.activeSelf);
		Assert.False(popup.bindFb.gameObject.activeSelf);

		popup.unbindFb.Click();
		ChooseConfirmationBox box = TopBox();
		Assert.Equal(ScriptLocalization.Get("account_warning_unbind_description"), box.contentLabel.text);
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));
		box.okButton.Click();
		Assert.False(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));
		Assert.True(popup.bindFb.gameObject.activeSelf);
		Assert.Empty(Errors);
	}

	[Fact]
	public void SwitchPopupWarnsTwiceForAnUnboundAccountAndSwitchesAtOnceForABoundOne()
	{
		GameEngine first = Boot();
		string deviceAccount = AccountManager.Instance.AccountId;
		AccountSwitchPopup popup = (AccountSwitchPopup)UIManager.inst.OpenPopup("Account/AccountSwitchPopup");
		Assert.True(popup.gpButton.gameObject.activeSelf);
		Assert.False(popup.gcButton.gameObject.activeSelf);
		Wire(popup.fbButton, popup, "OnFB");
		popup.fbButton.Click();
		Assert.Equal(ScriptLocalization.Get("account_warning_not_bound_switch_description"), TopBox().contentLabel.text);
		TopBox().okButton.Click();
		Assert.Equal(ScriptLocalization.Get("account_warning_not_bound_reset_description"), TopBox().contentLabel.text);
		Frames(1);
		Assert.True(first);
		Assert.Equal(deviceAccount, AccountManager.Instance.AccountId);
		TopBox().okButton.Click();
		RunUntil(() => !first && GameEngine.IsReady());
		string fbAccount = LastLoginAccount();
		Assert.NotEqual(deviceAccount, fbAccount);
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook));

		GameEngine second = GameEngine.Instance;
		popup = (AccountSwitchPopup)UIManager.inst.OpenPopup("Account/AccountSwitchPopup");
		Wire(popup.gpButton, popup, "OnGooglePlay");
		popup.gpButton.Click();
		Assert.Single(UIManager.inst.OpenPopups);
		RunUntil(() => !second && GameEngine.IsReady());
		Assert.NotEqual(fbAccount, LastLoginAccount());
		Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGooglePlus));
	}

	[Fact]
	public void BindReminderRunsTheCallersActionOrOpensTheManagementPopup()
	{
		int ran = 0;
		BindAccountPopup.Paramer param = new BindAccountPopup.Paramer() { closeCallBack = () => ran++ };
		BindAccountPopup popup = (BindAccountPopup)UIManager.inst.OpenPopup("Account/BindAccountPopup", param);
		popup.OnCloseHandler();
		Assert.Equal(1, ran);
		Assert.Empty(UIManager.inst.OpenPopups);

		popup = (BindAccountPopup)UIManager.inst.OpenPopup("Account/BindAccountPopup", param);
		popup.OnBindHandler();
		Assert.Equal(2, ran);
		Assert.IsType<AccountManagementPopup>(Assert.Single(UIManager.inst.OpenPopups));
	}

	[Fact]
	public void FailedBindOrUnbindRaisesNoEvent()
	{
		int events = 0;
		AccountManager.Instance.OnBindAccountSuccess += () => events++;
		AccountManager.Instance.OnUnBindAccountSuccess += () => events++;
		AccountManager.Instance.UnBindAccount(FunplusAccountType.FPAccountTypeFacebook);
		AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeFacebook);
		AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeFacebook);
		Assert.Equal(1, events);
	}
}
