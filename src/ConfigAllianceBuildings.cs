/*
 * Parses the alliance building table once into two lookups, one by its "id" column and one by
 * internal id. Both Get overloads return null for an unknown key, before BuildDB and after Clear.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The alliance building configs, by internal id and by id.
/// </summary>
public class ConfigAllianceBuildings
{
	Dictionary<string, AllianceBuildingStaticInfo> byId;
	Dictionary<int, AllianceBuildingStaticInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<AllianceBuildingStaticInfo, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	public AllianceBuildingStaticInfo Get(int internalId)
	{
		AllianceBuildingStaticInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public AllianceBuildingStaticInfo Get(string id)
	{
		AllianceBuildingStaticInfo info;
		// The id must not be null, because TryGetValue throws on a null key.
		return byId != null && byId.TryGetValue(id, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
