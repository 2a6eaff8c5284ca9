using UI;
using System;

/// <summary>
/// Reminder popup that can run a caller-supplied action once when closed from its close button.
/// </summary>
public class BindAccountPopup : Popup
{
    System.Action closeCallBack;

    public void OnCloseHandler()
    {
        UIManager.inst.ClosePopup(ID, null);
        if (closeCallBack != null)
        {
            closeCallBack();
            closeCallBack = null;
        }
    }

    public void OnBindHandler()
    {
        // Closes first so any close action runs before the management popup opens.
        OnCloseHandler();
        UIManager.inst.OpenPopup("Account/AccountManagementPopup", null);
    }

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        // The action comes with the parameter the popup is opened with; a parameter of another
        // type leaves the stored action unchanged.
        Paramer param = orgParam as Paramer;
        if (param != null)
        {
            closeCallBack = param.closeCallBack;
        }
    }

    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
    }

    public class Paramer : Popup.PopupParameter
    {
        public System.Action closeCallBack;
    }
}
