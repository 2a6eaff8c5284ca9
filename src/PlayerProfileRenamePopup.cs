using System;
using UI;

/// <summary>
/// The popup that renames the player ("PlayerProfileRenamePopup"); only its parameter is used here.
/// </summary>
public class PlayerProfileRenamePopup : Popup
{
	public class Parameter : PopupParameter
	{
		public Action closeCallBack;
	}
}
