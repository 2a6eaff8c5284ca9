/// <summary>
/// An item config row (its internal id is the item id): the file name of its icon.
/// </summary>
public class ItemStaticInfo
{
	public int internalId;

	[Config(Name = "image")]
	public string Image;

	public string ImagePath
	{
		get { return "Texture/ItemIcons/" + Image; }
	}
}
