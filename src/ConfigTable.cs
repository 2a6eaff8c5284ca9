using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A config table whose rows are looked up by internal id only.
/// </summary>
public class ConfigTable<T> where T : new()
{
	protected Dictionary<int, T> rows;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		Dictionary<int, T> byKey;
		parse.Parse<T, int>(res as Hashtable, "internalId", out byKey, out rows);
	}

	/// <summary>
	/// The row of that internal id; null when there is none.
	/// </summary>
	public T GetData(int internalId)
	{
		T row;
		return rows != null && rows.TryGetValue(internalId, out row) ? row : default(T);
	}

	public void Clear()
	{
		rows = null;
	}
}
