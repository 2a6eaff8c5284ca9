using System.Collections;

namespace DB
{
	/// <summary>
	/// A piece of equipment in a bag: its own id, its owner, the equipment it is (a row of the bag's
	/// EquipmentMain table) and whether its owner wears it.
	/// </summary>
	public class InventoryItemData
	{
		public long itemId;
		public long uid;
		public int equipmentId;
		public bool equipped;
		public BagType bagType;

		public ConfigEquipmentMainInfo equipment
		{
			get { return ConfigManager.inst.GetEquipmentMain(bagType).GetData(equipmentId); }
		}

		public bool isEquipped
		{
			get { return equipped; }
		}

		public void Decode(Hashtable record, BagType bag)
		{
			bagType = bag;
			DatabaseTools.UpdateData(record, "item_id", ref itemId);
			DatabaseTools.UpdateData(record, "uid", ref uid);
			DatabaseTools.UpdateData(record, "equipment_id", ref equipmentId);
			DatabaseTools.UpdateData(record, "equipped", ref equipped);
		}
	}
}
