using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The festival visitor configs, by internal id.
/// </summary>
public class ConfigFestivalVisit
{
	Dictionary<string, FestivalVisitInfo> byId;
	Dictionary<int, FestivalVisitInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<FestivalVisitInfo, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	/// <summary>
	/// The row of that internal id; null when there is none.
	/// </summary>
	public FestivalVisitInfo GetData(int internalId)
	{
		FestivalVisitInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
