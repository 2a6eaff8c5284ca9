/// <summary>
/// The dragon-knight levels.
/// </summary>
public class ConfigDragonKnightLevel : ConfigTable<DragonKnightLevelInfo>
{
	/// <summary>
	/// The row of that level; null when there is none.
	/// </summary>
	public DragonKnightLevelInfo GetByLevel(int level)
	{
		foreach (DragonKnightLevelInfo info in byInternalId.Values)
		{
			if (info.level == level)
			{
				return info;
			}
		}
		return null;
	}
}
