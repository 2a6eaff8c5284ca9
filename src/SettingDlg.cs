using UI;

/// <summary>
/// The system settings dialog ("SystemSettingDlg"); only its parameter is used here.
/// </summary>
public class SettingDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public bool iOSExchangeSwitch;
	}
}
