using UI;

/// <summary>
/// The troops stationed at a tile of the world map (a city's reinforcements, a wonder's garrison)
/// against the capacity there; titleKey names its title.
/// </summary>
public class KingdomWarMarchPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public string titleKey;
		public TileData tileData;
		public long troopCapacity;
		public long troopCount;
	}
}
