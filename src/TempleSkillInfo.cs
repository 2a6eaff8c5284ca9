/// <summary>
/// An alliance temple (dragon altar) spell, a row of the temple skill config: its id and the range
/// of an area spell, in rings of tiles around the target tile.
/// </summary>
public class TempleSkillInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "range")]
	public int range;

	/// <summary>
	/// Temple spells are cast on player cities; any other tile is no target.
	/// </summary>
	public bool MeetCondition(TileData tile)
	{
		return tile != null && tile.TileType == TileType.City;
	}
}
