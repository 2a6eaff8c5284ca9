using UI;

/// <summary>
/// The popup where the player types the coordinates to go to on the world map. It remembers the
/// coordinates last searched; Init forgets them when the game starts.
/// </summary>
public class PopupSearchCoordinates : Popup
{
	public static Coordinate LastSearch;

	public static bool HasLastSearch;

	public static void Init()
	{
		LastSearch = new Coordinate();
		HasLastSearch = false;
	}
}
