/// <summary>
/// The properties of an equipment at an enhance level, in a row with the id "equipment id_level";
/// equipID is the equipment's internal id in the bag's EquipmentMain.
/// </summary>
public class ConfigEquipmentPropertyInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "equip_id")]
	public int equipID;
}
