/// <summary>
/// An item config row: its id, icon, type, name and description terms, and quality.
/// </summary>
public class ItemStaticInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "image")]
	public string Image;

	[Config(Name = "type")]
	public ItemBag.ItemType Type;

	[Config(Name = "loc_name_id")]
	public string Loc_Name_Id;

	[Config(Name = "loc_description_id")]
	public string Loc_Description_Id;

	[Config(Name = "quality")]
	public int Quality;

	public string ImagePath
	{
		get { return "Texture/ItemIcons/" + Image; }
	}

	public string LocName
	{
		get { return Utils.XLAT(Loc_Name_Id); }
	}

	public string LocDescription
	{
		get { return Utils.XLAT(Loc_Description_Id); }
	}
}
