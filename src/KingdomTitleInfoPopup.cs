using UI;

/// <summary>
/// The popup that shows a kingdom title ("Wonder/KingdomTitleInfoPopup"); only its parameter is
/// used here.
/// </summary>
public class KingdomTitleInfoPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public int kingdomId;
		public WonderTitleInfo wonderTitleInfo;
		public bool showKingBenefit;
		public bool needViewInfo;
	}
}
