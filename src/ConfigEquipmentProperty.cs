/*
 * There is one instance per bag, and ConfigManager.GetEquipmentProperty picks which. The parse
 * keys rows on "ID", and they are read only by that string id.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The equipment properties of one bag, by "equipment id_level".
/// </summary>
public class ConfigEquipmentProperty
{
	Dictionary<string, ConfigEquipmentPropertyInfo> byId;
	Dictionary<int, ConfigEquipmentPropertyInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<ConfigEquipmentPropertyInfo, string>(res as Hashtable, "ID", out byId, out dicByUniqueId);
	}

	public ConfigEquipmentPropertyInfo GetData(string id)
	{
		ConfigEquipmentPropertyInfo info;
		// A null id, an unknown id or an unbuilt table gives null instead of an exception.
		return byId != null && id != null && byId.TryGetValue(id, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
