using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The benefit (property) definitions, by id and by internal id.
/// </summary>
public class ConfigProperties
{
	Dictionary<string, PropertyDefinition> datas;
	Dictionary<int, PropertyDefinition> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<PropertyDefinition, string>(res as Hashtable, "ID", out datas, out dicByUniqueId);
	}

	/// <summary>
	/// The definition of that id, or null.
	/// </summary>
	public PropertyDefinition this[string id]
	{
		get
		{
			PropertyDefinition definition;
			return id != null && datas.TryGetValue(id, out definition) ? definition : null;
		}
	}

	public PropertyDefinition this[int internalId]
	{
		get
		{
			PropertyDefinition definition;
			return dicByUniqueId.TryGetValue(internalId, out definition) ? definition : null;
		}
	}

	/// <summary>
	/// The id of the property that reports name by that short key, or null.
	/// </summary>
	public string GetIDByShortKey(string shortKey)
	{
		foreach (PropertyDefinition definition in datas.Values)
		{
			if (definition.ShortKey == shortKey)
			{
				return definition.ID;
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
