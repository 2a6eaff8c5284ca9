using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The world monster configs, by internal id.
/// </summary>
public class ConfigWorldEncount
{
	Dictionary<string, WorldEncounterData> byId;
	Dictionary<int, WorldEncounterData> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<WorldEncounterData, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	/// <summary>
	/// The row of that internal id; null when there is none.
	/// </summary>
	public WorldEncounterData GetData(int internalId)
	{
		WorldEncounterData info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
