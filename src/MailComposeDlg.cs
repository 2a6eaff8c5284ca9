using System.Collections.Generic;
using UI;

/// <summary>
/// The dialog that writes a mail ("Mail/MailComposeDlg"); only its parameter is used here.
/// </summary>
public class MailComposeDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public List<string> recipents;
	}
}
