using UI;

/// <summary>
/// The popup that confirms a teleport into another kingdom; it sends the teleport request and hands the reply to onConfirm.
/// </summary>
public class ForceTeleportPopup : Popup
{
	public class Parameter : PopupParameter
	{
		/// <summary>
		/// The teleport request: kingdom_id, map_x and map_y of the target.
		/// </summary>
		public System.Collections.Hashtable request;
		public System.Action<bool, object> onConfirm;
	}
}
