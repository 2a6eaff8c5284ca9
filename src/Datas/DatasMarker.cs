namespace Datas
{
	/// <summary>
	/// The world map's scripts import the namespace Datas but use none of its types; this marks it.
	/// </summary>
	public static class DatasMarker
	{
	}
}
