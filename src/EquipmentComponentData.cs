/// <summary>
/// A piece of equipment of a bag at an enhance level, with the row of the bag's EquipmentMain it
/// is.
/// </summary>
public class EquipmentComponentData
{
	public int equipmentId;
	public int enhanceLevel;
	public BagType bagType;
	public long itemId;

	public EquipmentComponentData(int equipmentId, int enhanceLevel, BagType bagType, long itemId)
	{
		this.equipmentId = equipmentId;
		this.enhanceLevel = enhanceLevel;
		this.bagType = bagType;
		this.itemId = itemId;
	}

	public ConfigEquipmentMainInfo equipmentInfo
	{
		get { return ConfigManager.inst.GetEquipmentMain(bagType).GetData(equipmentId); }
	}
}
