using UI;

/// <summary>
/// A message box with a title, a text and two buttons, each running its callback.
/// </summary>
public class MessageBoxWith2Buttons : Popup
{
	public class Parameter : PopupParameter
	{
		public string title;
		public string content;
		public string yes;
		public string no;
		public System.Action yesCallback;
		public System.Action noCallback;
	}
}
