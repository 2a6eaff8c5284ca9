namespace UIAnimation
{
	/// <summary>
	/// The world map's scripts import the namespace UIAnimation but use none of its types; this marks it.
	/// </summary>
	public static class UIAnimationMarker
	{
	}
}
