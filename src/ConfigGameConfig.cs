using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game constants, by id.
/// </summary>
public class ConfigGameConfig
{
	Dictionary<string, GameConfigInfo> byId;
	Dictionary<int, GameConfigInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<GameConfigInfo, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	/// <summary>
	/// The constant of that id; null when there is none.
	/// </summary>
	public GameConfigInfo GetData(string id)
	{
		GameConfigInfo info;
		return byId != null && byId.TryGetValue(id, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
