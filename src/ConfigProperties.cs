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

	public PropertyDefinition this[string id]
	{
		get { return datas[id]; }
	}

	public PropertyDefinition this[int internalId]
	{
		get { return dicByUniqueId[internalId]; }
	}

	public void Clear()
	{
		datas = null;
		dicByUniqueId = null;
	}
}
