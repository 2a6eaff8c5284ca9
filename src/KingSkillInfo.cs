/// <summary>
/// A king skill row: its type and the kingdom buff it casts.
/// </summary>
public class KingSkillInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "type")]
	public string type;

	[Config(Name = "kingdom_buff_id")]
	public int KingdomBuffId;

	/// <summary>
	/// King skills are cast on player cities; any other tile is no target.
	/// </summary>
	public bool MeetCondition(TileData tile)
	{
		return tile != null && tile.TileType == TileType.City;
	}
}
