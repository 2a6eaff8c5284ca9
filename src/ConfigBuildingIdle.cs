/*
 * Loads idle building text rows through ConfigParse keyed by 'id', then builds a third index,
 * databybuildingtype, from each row's type column. Lookups by internal id, id or building type
 * return null when nothing matches.
 */
using System.Collections;
using System.Collections.Generic;

public class BuildingIdleInfo
{
	public long internalId;

	[Config(Name = "id")]
	public string id;

	[Config(Name = "type")]
    public string buildingtype;

	[Config(Name = "intro_1")]
    public string intro_1;

	[Config(Name = "intro_2")]
    public string intro_2;
}

public class ConfigBuildingIdle{

	Dictionary<string, BuildingIdleInfo> datas;
    /// <summary>
    /// Cleared and refilled on each BuildDB, and left untouched by Clear.
    /// </summary>
    Dictionary<string, BuildingIdleInfo> databybuildingtype = new Dictionary<string, BuildingIdleInfo>();
    Dictionary<long, BuildingIdleInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

    public void BuildDB(object res)
    {
        parse.Parse<BuildingIdleInfo, string>(res as Hashtable, "id", out datas, out dicByUniqueId);
        databybuildingtype.Clear();
        foreach(var d in datas)
        {
            // Dictionary.Add throws on a repeated or null key, so every row must have its own
            // building type.
            databybuildingtype.Add(d.Value.buildingtype, d.Value);
        }
    }

	public void Clear()
	{
		if (datas != null) {
			datas.Clear();
			datas = null;
		}

		if (dicByUniqueId != null) {
			dicByUniqueId.Clear();
			dicByUniqueId = null;
		}
	}

	public BuildingIdleInfo GetBuildingIdleInfo(long internalId)
	{
		if (dicByUniqueId != null && dicByUniqueId.ContainsKey(internalId)) {
			return dicByUniqueId [internalId];
		}

		return null;
	}

    /// <summary>
    /// Unlike the internal-id lookup, this one does not check datas for null, so it throws after
    /// Clear until BuildDB runs again.
    /// </summary>
    public BuildingIdleInfo GetBuildingIdleInfo(string id)
    {
        if (datas.ContainsKey(id))
        {
            return datas[id];
        }

        return null;
    }

    public BuildingIdleInfo GetBuildingIdleInfoByBuildingType(string type)
    {
        if (databybuildingtype.ContainsKey(type))
        {
            return databybuildingtype[type];
        }

        return null;
    }
}
