/// <summary>
/// What the kingdom touch circle is opened for: a map tile.
/// </summary>
public enum CircleMode
{
	Tile,
}
