/*
 * There is one instance per bag, and ConfigManager.GetEquipmentScroll picks which. The parse keys
 * rows on the "itemID" column, so a scroll's item id leads straight to its row.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The equipment scrolls of one bag, by scroll item id.
/// </summary>
public class ConfigEquipmentScroll
{
	Dictionary<int, ConfigEquipmentScrollInfo> byItemId;
	Dictionary<int, ConfigEquipmentScrollInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<ConfigEquipmentScrollInfo, int>(res as Hashtable, "itemID", out byItemId, out dicByUniqueId);
	}

	public ConfigEquipmentScrollInfo GetDataByItemID(int itemId)
	{
		ConfigEquipmentScrollInfo info;
		// Returns null until BuildDB has run, and again after Clear.
		return byItemId != null && byItemId.TryGetValue(itemId, out info) ? info : null;
	}

	public void Clear()
	{
		byItemId = null;
		dicByUniqueId = null;
	}
}
