using UI;

/// <summary>
/// The popup that shows a help text.
/// </summary>
public class HelpPopup : Popup
{
	public class Parameter : PopupParameter
	{
		/// <summary>
		/// The help entry shown.
		/// </summary>
		public string id;
	}
}
