/// <summary>
/// The item configs, by item id.
/// </summary>
public class ConfigItems : ConfigTable<ItemStaticInfo>
{
	public ItemStaticInfo GetItem(int itemId)
	{
		return GetData(itemId);
	}
}
