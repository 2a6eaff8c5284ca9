/// <summary>
/// An item row of the Items table: its kind, quality, icon, name and description.
/// </summary>
public class ItemStaticInfo
{
	public int internalId;

	[Config(Name = "id")]
	public string ID;

	[Config(Name = "type")]
	public ItemBag.ItemType Type;

	[Config(Name = "quality")]
	public int Quality;

	[Config(Name = "image")]
	public string Image;

	[Config(Name = "loc_name")]
	public string Loc_Name_Id;

	public string ImagePath
	{
		get { return "Texture/ItemIcons/" + Image; }
	}

	public string LocName
	{
		get { return Utils.XLAT(Loc_Name_Id); }
	}

	[Config(Name = "loc_description")]
	public string Loc_Description_Id;

	public string LocDescription
	{
		get { return Utils.XLAT(Loc_Description_Id); }
	}
}
