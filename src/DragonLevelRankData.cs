/// <summary>
/// Player ranking row for the dragon level category, with the dragon's level for the level column.
/// </summary>
public class DragonLevelRankData : PlayerRankData
{
	public int DragonLevel
	{
		get;
		set;
	}
}
