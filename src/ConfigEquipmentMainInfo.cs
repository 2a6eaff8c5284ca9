/// <summary>
/// An equipment row of a bag's EquipmentMain table: the item it is, its slot type, quality, image
/// and name.
/// </summary>
public class ConfigEquipmentMainInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "item_id")]
	public int itemID;

	[Config(Name = "type")]
	public int type;

	[Config(Name = "quality")]
	public int quality;

	[Config(Name = "image")]
	public string Image;

	[Config(Name = "loc_name")]
	public string LocName;

	public string ImagePath
	{
		get { return "Texture/Equipment/" + Image; }
	}

	public string QualityImagePath
	{
		get { return "Texture/Equipment/frame_equipment_" + quality; }
	}

	/// <summary>
	/// The icon of an empty slot of that type in that bag.
	/// </summary>
	public static string GetCategoryPath(HeroItemType type, BagType bagType)
	{
		string prefix = bagType == BagType.DragonKnight ? "Texture/Equipment/icon_dk_equipment_" : "Texture/Equipment/icon_equipment_";
		return prefix + (int)type;
	}
}
