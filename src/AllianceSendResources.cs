using UI;

/// <summary>
/// Where a member sends resources to an ally's city, less the trade tax (prefab
/// AllianceSendTradePopup).
/// </summary>
public class AllianceSendResources : Popup
{
	public class Parameter : PopupParameter
	{
		public long Uid;
		public double TaxPercent;
		public int MaxResourceLoad;
		public Coordinate TargetLocation;
	}
}
