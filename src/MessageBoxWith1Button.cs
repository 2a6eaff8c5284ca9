using UI;

/// <summary>
/// A message box with a title, a text and one button.
/// </summary>
public class MessageBoxWith1Button : Popup
{
	public class Parameter : PopupParameter
	{
		public string Title;
		public string Content;
		public string Okay;
		public System.Action OkayCallback;
	}
}
