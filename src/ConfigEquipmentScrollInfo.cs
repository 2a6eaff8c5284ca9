/// <summary>
/// A scroll row of a bag's EquipmentScroll table: the scroll item and the equipment (internal id
/// in the bag's EquipmentMain) it makes.
/// </summary>
public class ConfigEquipmentScrollInfo
{
	public int internalId;

	[Config(Name = "item_id")]
	public int itemID;

	[Config(Name = "equipment_id")]
	public int equipmenID;

	[Config(Name = "image")]
	public string Image;

	public string ImagePath(BagType bagType)
	{
		return (bagType == BagType.DragonKnight ? "Texture/DragonKnightEquipment/" : "Texture/Equipment/") + Image;
	}
}
