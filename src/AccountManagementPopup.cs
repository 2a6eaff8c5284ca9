/*
 * Shows, for each account type that the current platform and AccountManager allow, either a bind
 * button or an unbind button, and routes taps to AccountManager. A tap on an unbound type starts a
 * bind at once. A tap on a bound type stores that type and shows a confirmation box, and only its
 * confirm action passes the stored type to AccountManager. While the popup is open it listens to
 * AccountManager's bind and unbind success events, and both of them simply redraw the buttons.
 */
using Funplus;
using I2.Loc;
using UI;
using UnityEngine;

public class AccountManagementPopup : Popup
{
    public UIButton bindFb;
    public UIButton bindGp;
    public UIButton bindEmail;
    public UIButton bindGC;
    public UIButton bindVk;
    public UIButton bindWeChat;
    public UIButton unbindFb;
    public UIButton unbindGp;
    public UIButton unbindEmail;
    public UIButton unbindGC;
    public UIButton unbindVk;
    public UIButton unbindWeChat;

    /// <summary>
    /// Set by UnBindWarning and used by UnBindAccount. It holds a real type only while the
    /// confirmation box is waiting; otherwise it is FPAccountTypeUnknown.
    /// </summary>
    private FunplusAccountType unBindType = FunplusAccountType.FPAccountTypeUnknown;

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        UpdateUI();
        AddEventHandler();
    }

    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
        // Without this, the success events would keep calling UpdateUI on this popup after it has
        // closed.
        RemoveEventHandler();
    }

    /// <summary>
    /// Starts from everything hidden, so any pair that UpdateUI does not turn back on stays hidden.
    /// That covers Google Plus off Android, Game Center off iPhone, VK or WeChat when
    /// AccountManager says not to show them, and email in every case.
    /// </summary>
    private void NormalHide()
    {
        NGUITools.SetActive(unbindFb.gameObject, false);
        NGUITools.SetActive(unbindGp.gameObject, false);
        NGUITools.SetActive(unbindEmail.gameObject, false);
        NGUITools.SetActive(unbindGC.gameObject, false);
        NGUITools.SetActive(unbindVk.gameObject, false);
        NGUITools.SetActive(unbindWeChat.gameObject, false);

        NGUITools.SetActive(bindFb.gameObject, false);
        NGUITools.SetActive(bindGp.gameObject, false);
        NGUITools.SetActive(bindEmail.gameObject, false);
        NGUITools.SetActive(bindGC.gameObject, false);
        NGUITools.SetActive(bindVk.gameObject, false);
        NGUITools.SetActive(bindWeChat.gameObject, false);
    }

    private void UpdateUI()
    {
        NormalHide();
        // Facebook is handled on every platform, and exactly one of its two buttons ends up
        // visible.
        if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook))
        {
            NGUITools.SetActive(bindFb.gameObject, false);
            NGUITools.SetActive(unbindFb.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(bindFb.gameObject, true);
            NGUITools.SetActive(unbindFb.gameObject, false);
        }

        // Google Plus appears only on Android and Game Center only on iPhone; on any other
        // runtime, such as the editor, both pairs stay hidden.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGooglePlus))
            {
                NGUITools.SetActive(bindGp.gameObject, false);
                NGUITools.SetActive(unbindGp.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(bindGp.gameObject, true);
                NGUITools.SetActive(unbindGp.gameObject, false);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGameCenter))
            {
                NGUITools.SetActive(bindGC.gameObject, false);
                NGUITools.SetActive(unbindGC.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(bindGC.gameObject, true);
                NGUITools.SetActive(unbindGC.gameObject, false);
            }
        }
        // VK and WeChat depend only on AccountManager's checks, not on the platform.
        if (AccountManager.Instance.CanShowVK())
        {
            if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeVK))
            {
                NGUITools.SetActive(bindVk.gameObject, false);
                NGUITools.SetActive(unbindVk.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(bindVk.gameObject, true);
                NGUITools.SetActive(unbindVk.gameObject, false);
            }
        }
        if (AccountManager.Instance.CanShowWechat())
        {
            if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeWechat))
            {
                NGUITools.SetActive(bindWeChat.gameObject, false);
                NGUITools.SetActive(unbindWeChat.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(bindWeChat.gameObject, true);
                NGUITools.SetActive(unbindWeChat.gameObject, false);
            }
        }


    }

    /// <summary>
    /// Each OnBind handler serves both the bind and the unbind button of its type. It asks
    /// AccountManager again whether the type is bound instead of relying on which button was
    /// tapped. The buttons change only when a success event arrives, not right after this call.
    /// </summary>
    public void OnBindWeChat()
    {
        if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeWechat))
        {
            UnBindWarning(FunplusAccountType.FPAccountTypeWechat);
        }
        else
        {
            AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeWechat);
        }
    }

    public void OnBindVk()
    {
        if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeVK))
        {
            UnBindWarning(FunplusAccountType.FPAccountTypeVK);
        }
        else
        {
            AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeVK);
        }
    }

    public void OnBindGC()
    {
        if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGameCenter))
        {
            UnBindWarning(FunplusAccountType.FPAccountTypeGameCenter);
        }
        else
        {
            AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeGameCenter);
        }
    }
    
    public void OnBindFB()
    {
        if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeFacebook))
        {
            UnBindWarning(FunplusAccountType.FPAccountTypeFacebook);
        }
        else
        {
            AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeFacebook);
        }
    }

    /// <summary>
    /// Confirm action of the box shown by UnBindWarning.
    /// </summary>
    private void UnBindAccount()
    {
        AccountManager.Instance.UnBindAccount(unBindType);
        // Reset so that a later confirmation cannot reuse a type that was already sent.
        unBindType = FunplusAccountType.FPAccountTypeUnknown;
    }

    public void OnBindGooglePlus()
    {
        if (AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGooglePlus))
        {
            UnBindWarning(FunplusAccountType.FPAccountTypeGooglePlus);
        }
        else
        {
            AccountManager.Instance.BindAccount(FunplusAccountType.FPAccountTypeGooglePlus);
        }
        
    }

    private void UnBindWarning(FunplusAccountType type)
    {
        // Stored before the box opens, because the confirm action takes no argument and reads the
        // type from this field.
        unBindType = type;
        string title = ScriptLocalization.Get("account_warning_title", true);
        string description = ScriptLocalization.Get("account_warning_unbind_description", true);
        string cancelLabel = ScriptLocalization.Get("id_uppercase_cancel", true);
        string confirmLabel = ScriptLocalization.Get("id_uppercase_confirm", true);
        ChooseConfirmationBox.ButtonState buttonState = ChooseConfirmationBox.ButtonState.ONLY_CONFIRM;
        // UnBindAccount runs as the confirm action, and the last two arguments are passed as null.
        UIManager.inst.ShowConfirmationBox(title, description, cancelLabel, confirmLabel, buttonState, UnBindAccount, null, null);
    }

    public void OnBindEmail()
    {

    }

    public void OnCloseHandler()
    {
        UIManager.inst.ClosePopup(ID, null);
    }

    public void OnHelp()
    {
        AccountManager.Instance.ShowFASQs();
    }

    /// <summary>
    /// Used for both bind and unbind success, since either one only needs the buttons redrawn from
    /// AccountManager's current state.
    /// </summary>
    private void OnBindAccountSuccessHandler()
    {
        UpdateUI();
    }

    private void AddEventHandler()
    {
        AccountManager.Instance.OnBindAccountSuccess += OnBindAccountSuccessHandler;
        AccountManager.Instance.OnUnBindAccountSuccess += OnBindAccountSuccessHandler;
    }

    private void RemoveEventHandler()
    {
        AccountManager.Instance.OnBindAccountSuccess -= OnBindAccountSuccessHandler;
        AccountManager.Instance.OnUnBindAccountSuccess -= OnBindAccountSuccessHandler;
    }
}
