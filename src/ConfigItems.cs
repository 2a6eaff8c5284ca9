using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The items, by internal id (the item id the server uses).
/// </summary>
public class ConfigItems
{
	Dictionary<string, ItemStaticInfo> byId;
	Dictionary<int, ItemStaticInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<ItemStaticInfo, string>(res as Hashtable, "ID", out byId, out dicByUniqueId);
	}

	public ItemStaticInfo GetItem(int internalId)
	{
		ItemStaticInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
