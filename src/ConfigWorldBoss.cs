using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The world boss configs, by internal id.
/// </summary>
public class ConfigWorldBoss
{
	Dictionary<string, WorldBossStaticInfo> byId;
	Dictionary<int, WorldBossStaticInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<WorldBossStaticInfo, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	/// <summary>
	/// The row of that internal id; null when there is none.
	/// </summary>
	public WorldBossStaticInfo GetData(int internalId)
	{
		WorldBossStaticInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
