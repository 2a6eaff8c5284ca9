using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The item configs, by internal id and by id.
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

	/// <summary>
	/// The row of that internal id; null when there is none.
	/// </summary>
	public ItemStaticInfo GetItem(int internalId)
	{
		ItemStaticInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	/// <summary>
	/// The row of that id; null when there is none.
	/// </summary>
	public ItemStaticInfo GetItem(string id)
	{
		ItemStaticInfo info;
		return byId != null && id != null && byId.TryGetValue(id, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
