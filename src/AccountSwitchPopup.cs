/*
 * Offers one button per login type to switch to. Google Plus is shown only on Android and Game
 * Center on every other platform; VK and WeChat are shown when AccountManager allows them. When
 * the current account is bound, a tap switches at once. When it is not bound, the player must
 * confirm two warnings in a row before AccountManager.SwitchAccount receives the type kept in
 * loginType.
 */
using Funplus;
using I2.Loc;
using UI;
using UnityEngine;

public class AccountSwitchPopup : Popup
{
    public UIButton fbButton;
    public UIButton gpButton;
    public UIButton gcButton;
    public UIButton vkButton;
    public UIButton wechatButton;

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        // The two checks cover every case between them: any runtime that is not Android, including
        // the editor, gets Game Center instead of Google Plus.
        if (Application.platform != RuntimePlatform.Android)
        {
            gpButton.gameObject.SetActive(false);
            gcButton.gameObject.SetActive(true);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            gcButton.gameObject.SetActive(false);
            gpButton.gameObject.SetActive(true);
        }

        NGUITools.SetActive(vkButton.gameObject, AccountManager.Instance.CanShowVK());
        NGUITools.SetActive(wechatButton.gameObject, AccountManager.Instance.CanShowWechat());
    }

    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
    }


    public void OnCloseHandler()
    {
        UIManager.inst.ClosePopup(ID, null);
    }

    public void OnWechat()
    {
        // IsNotBindAccount false means the current account is bound, so the switch needs no
        // warning. Every handler below follows this same pattern.
        if (!AccountManager.Instance.IsNotBindAccount)
        {
            AccountManager.Instance.SwitchAccount(FunplusAccountType.FPAccountTypeWechat);
        }
        else
        {
            SwitchAccount(FunplusAccountType.FPAccountTypeWechat);
        }
    }

    public void OnGC()
    {
        if (!AccountManager.Instance.IsNotBindAccount)
        {
            AccountManager.Instance.SwitchAccount(FunplusAccountType.FPAccountTypeGameCenter);
        }
        else
        {
            SwitchAccount(FunplusAccountType.FPAccountTypeGameCenter);
        }
    }

    /// <summary>
    /// Set by SwitchAccount and read later by the AgainConfirm callback, so only the type from the
    /// most recent tap is used.
    /// </summary>
    FunplusAccountType loginType;
    /// <summary>
    /// Second warning; its confirm callback is the one that performs the switch.
    /// </summary>
    private void AgainConfirm()
    {
        string title = ScriptLocalization.Get("account_warning_not_bound_reset_description", true);
        Utils.ShowWarning(title, ChooseConfirmationBox.ButtonState.ONLY_CONFIRM,
        delegate(){
            AccountManager.Instance.SwitchAccount(loginType);
        }, null);
    }

    public void OnFB()
    {
        if (!AccountManager.Instance.IsNotBindAccount)
        {
            AccountManager.Instance.SwitchAccount(FunplusAccountType.FPAccountTypeFacebook);
        }
        else
        {
            SwitchAccount(FunplusAccountType.FPAccountTypeFacebook);
        }
    }

    public void OnVK()
    {
        if (!AccountManager.Instance.IsNotBindAccount)
        {
            AccountManager.Instance.SwitchAccount(FunplusAccountType.FPAccountTypeVK);
        }
        else
        {
            SwitchAccount(FunplusAccountType.FPAccountTypeVK);
        }
    }

    public void OnEmail()
    {
    }


    /// <summary>
    /// First warning for an unbound account. Confirming it opens AgainConfirm, so a switch needs
    /// two confirmations in a row.
    /// </summary>
    private void SwitchAccount(FunplusAccountType type)
    {
        loginType = type;
        string title = ScriptLocalization.Get("account_warning_not_bound_switch_description", true);
        Utils.ShowWarning(title, ChooseConfirmationBox.ButtonState.ONLY_CONFIRM, AgainConfirm, null);
    }

    public void OnGooglePlay()
    {
        if (!AccountManager.Instance.IsNotBindAccount)
        {
            AccountManager.Instance.SwitchAccount(FunplusAccountType.FPAccountTypeGooglePlus);
        }
        else
        {
            SwitchAccount(FunplusAccountType.FPAccountTypeGooglePlus);
        }
    }
}
