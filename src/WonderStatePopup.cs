using UI;

/// <summary>
/// The state of a kingdom's throne (wonder), or of one of its towers (prefab
/// Wonder/KingdomStatePopup).
/// </summary>
public class WonderStatePopup : Popup
{
	public class Parameter : PopupParameter
	{
		public int worldId;
		public int townerId;
	}
}
