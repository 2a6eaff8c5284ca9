using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The profile statistics, by category.
/// </summary>
public class ConfigPlayerProfile
{
	Dictionary<string, ConfigPlayerProfileInfo> byId;
	Dictionary<int, ConfigPlayerProfileInfo> dicByUniqueId;
	readonly Dictionary<string, List<ConfigPlayerProfileInfo>> byCategory = new Dictionary<string, List<ConfigPlayerProfileInfo>>();
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<ConfigPlayerProfileInfo, string>(res as Hashtable, "ID", out byId, out dicByUniqueId);
		byCategory.Clear();
		foreach (ConfigPlayerProfileInfo info in dicByUniqueId.Values)
		{
			GetPlayerProfileInfoByCategory(info.category).Add(info);
		}
	}

	/// <summary>
	/// The rows of the category; the list is the table's own (callers sort it in place).
	/// </summary>
	public List<ConfigPlayerProfileInfo> GetPlayerProfileInfoByCategory(string category)
	{
		List<ConfigPlayerProfileInfo> list;
		if (!byCategory.TryGetValue(category, out list))
		{
			list = new List<ConfigPlayerProfileInfo>();
			byCategory.Add(category, list);
		}
		return list;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
		byCategory.Clear();
	}
}
