namespace KingdomPathfinding
{
	/// <summary>
	/// The world map's scripts import the namespace KingdomPathfinding but use none of its types; this marks it.
	/// </summary>
	public static class KingdomPathfindingMarker
	{
	}
}
