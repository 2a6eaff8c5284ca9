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
}
