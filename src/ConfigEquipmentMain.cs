using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The equipment of one bag (EquipmentMain for the hero, DragonKnightEquipmentMain for the dragon
/// knight), by internal id.
/// </summary>
public class ConfigEquipmentMain
{
	Dictionary<string, ConfigEquipmentMainInfo> byId;
	Dictionary<int, ConfigEquipmentMainInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<ConfigEquipmentMainInfo, string>(res as Hashtable, "ID", out byId, out dicByUniqueId);
	}

	public ConfigEquipmentMainInfo GetData(int internalId)
	{
		ConfigEquipmentMainInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
