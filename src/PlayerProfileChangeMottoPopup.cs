using System;
using UI;

/// <summary>
/// The popup that changes the player's motto ("PlayerProfileChangeMottoPopup"); only its parameter
/// is used here.
/// </summary>
public class PlayerProfileChangeMottoPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public Action closeCallBack;
	}
}
