/// <summary>
/// The dungeons, by internal id.
/// </summary>
public class ConfigDungeonMain : ConfigTable<DungeonMainStaticInfo>
{
	public DungeonMainStaticInfo Get(int internalId)
	{
		return GetData(internalId);
	}
}
