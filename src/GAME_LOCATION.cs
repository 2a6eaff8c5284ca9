/// <summary>
/// The parts of the public HUD: the world map's and the mini map's.
/// </summary>
public enum GAME_LOCATION
{
	KINGDOM,
	MINI_MAP
}
