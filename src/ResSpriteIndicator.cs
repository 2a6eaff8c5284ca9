/// <summary>
/// The holder mark of resource tiles.
/// </summary>
public class ResSpriteIndicator : SpriteIndicator
{
	/// <summary>
	/// Resource tiles carry the mark; other tiles do not.
	/// </summary>
	public static bool CanHaveIndicator(TileData tileData)
	{
		if (tileData == null || tileData.UseReference)
		{
			return false;
		}
		switch (tileData.TileType)
		{
			case TileType.Resource1:
			case TileType.Resource2:
			case TileType.Resource3:
			case TileType.Resource4:
				return true;
			default:
				return false;
		}
	}
}
