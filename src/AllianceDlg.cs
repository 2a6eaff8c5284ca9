using UI;

/// <summary>
/// The alliance dialog, opened on one of its tabs.
/// </summary>
public class AllianceDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		/// <summary>
		/// The tab shown first (an AllianceDlgType number).
		/// </summary>
		public int selectedIndex;
	}
}
