/// <summary>
/// The VIP levels.
/// </summary>
public class ConfigVIPLevel : ConfigTable<VIP_Level_Info>
{
	/// <summary>
	/// The row of that level; null when there is none.
	/// </summary>
	public VIP_Level_Info GetByLevel(int level)
	{
		foreach (VIP_Level_Info info in byInternalId.Values)
		{
			if (info.Level == level)
			{
				return info;
			}
		}
		return null;
	}
}
