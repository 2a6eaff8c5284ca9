using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The troops' base statistics, by unit id.
/// </summary>
public class ConfigUnit_Statistics
{
	Dictionary<string, Unit_StatisticsInfo> datas;
	Dictionary<int, Unit_StatisticsInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<Unit_StatisticsInfo, string>(res as Hashtable, "ID", out datas, out dicByUniqueId);
	}

	public Unit_StatisticsInfo GetData(string id)
	{
		Unit_StatisticsInfo info;
		return datas.TryGetValue(id, out info) ? info : null;
	}

	/// <summary>
	/// The troop of that class ("infantry", ...) and tier.
	/// </summary>
	public Unit_StatisticsInfo GetData(string className, int level)
	{
		foreach (Unit_StatisticsInfo info in datas.Values)
		{
			if (info.Troop_Class_ID == "class_" + className && info.Troop_Tier == level)
			{
				return info;
			}
		}
		return null;
	}

	public void Clear()
	{
		datas = null;
		dicByUniqueId = null;
	}
}
