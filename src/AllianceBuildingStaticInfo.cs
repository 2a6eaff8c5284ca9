/// <summary>
/// An alliance building config row: its id, building type (an AllianceBuildingType number) and the
/// resource a super mine yields.
/// </summary>
public class AllianceBuildingStaticInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "type")]
	public int type;

	[Config(Name = "resource_type")]
	public string ResourceType;
}
