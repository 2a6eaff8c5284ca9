using UI;

/// <summary>
/// The popup that confirms an alliance invitation ("Alliance/AllianceInviteConfirmPopup"); only its
/// parameter is used here.
/// </summary>
public class AllianceInviteConfirmPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public long uid;
	}
}
