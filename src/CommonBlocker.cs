using UI;

/// <summary>
/// The system blocker: a screen-wide message, for example an error confirmation with one button.
/// </summary>
public class CommonBlocker : Popup
{
	public enum CommonBlockerType
	{
		confirmation
	}

	public enum ConfirmationBlockerDislayTypes
	{
		SingelButton,
		DoubleButton
	}

	public class Parameter : PopupParameter
	{
		public CommonBlockerType type;

		/// <summary>
		/// A ConfirmationBlockerDislayTypes number.
		/// </summary>
		public int displayType;
		public string title;
		public string buttonEventText;
		public string descriptionText;
		public System.Action buttonEvent;
	}
}
