/// <summary>
/// The dragon-knight talent skills, by internal id.
/// </summary>
public class ConfigDragonKnightTalent : ConfigTable<DragonKnightTalentInfo>
{
	public DragonKnightTalentInfo GetDragonKnightTalentInfo(int internalId)
	{
		return GetData(internalId);
	}
}
