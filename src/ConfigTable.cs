using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A config table whose rows are looked up by internal id.
/// </summary>
public class ConfigTable<T> where T : class, new()
{
	protected Dictionary<int, T> byInternalId = new Dictionary<int, T>();
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		Dictionary<int, T> byKey;
		parse.Parse<T, int>(res as Hashtable, "internalId", out byKey, out byInternalId);
	}

	/// <summary>
	/// The row of that internal id; null when there is none.
	/// </summary>
	public T GetData(int internalId)
	{
		T info;
		return byInternalId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byInternalId.Clear();
	}
}
