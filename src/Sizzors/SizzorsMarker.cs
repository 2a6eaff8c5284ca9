namespace Sizzors
{
	/// <summary>
	/// The world map's scripts import the namespace Sizzors but use none of its types; this marks it.
	/// </summary>
	public static class SizzorsMarker
	{
	}
}
