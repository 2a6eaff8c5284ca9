using System.Collections.Generic;
using UI;

/// <summary>
/// The player's mail (PlayerData.inst.mail).
/// </summary>
public class MailController
{
	/// <summary>
	/// Opens the mail compose dialog addressed to the recipients (user names).
	/// </summary>
	public void ComposeMail(List<string> recipients)
	{
		UIManager.inst.OpenDlg("Mail/MailComposeDlg", new MailComposeDlg.Parameter() { recipents = recipients }, true, true, true);
	}
}
