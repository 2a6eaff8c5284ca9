using UI;

/// <summary>
/// A popup with a title, a description and one button that closes it.
/// </summary>
public class SingleButtonPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public string title;
		public string description;
	}
}
