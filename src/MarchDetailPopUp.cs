using UI;

/// <summary>
/// The popup that shows a march: its troops and where it is going.
/// </summary>
public class MarchDetailPopUp : Popup
{
	public class Parameter : PopupParameter
	{
		public long marchId;
	}
}
