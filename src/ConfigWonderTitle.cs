using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The kingdom titles, by title id; who holds each comes from the server (wonder:loadTitleInfo).
/// </summary>
public class ConfigWonderTitle
{
	Dictionary<string, WonderTitleInfo> byId;
	Dictionary<int, WonderTitleInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<WonderTitleInfo, string>(res as Hashtable, "id", out byId, out dicByUniqueId);
	}

	public WonderTitleInfo Get(string titleId)
	{
		WonderTitleInfo info;
		return byId != null && titleId != null && byId.TryGetValue(titleId, out info) ? info : null;
	}

	/// <summary>
	/// Takes the holders of the titles ({title id: {"uid": holder}}); with clearOthers, a title not
	/// in the data has no holder.
	/// </summary>
	public void UpdateWonderTitleData(Hashtable data, bool clearOthers)
	{
		if (byId == null || data == null)
		{
			return;
		}
		foreach (WonderTitleInfo info in byId.Values)
		{
			Hashtable title = data[info.id] as Hashtable;
			if (title != null)
			{
				DatabaseTools.UpdateData(title, "uid", ref info.holderUid);
			}
			else if (clearOthers)
			{
				info.holderUid = 0;
			}
		}
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}

	public void UpdateWonderTitleData(Hashtable data)
	{
		UpdateWonderTitleData(data, false);
	}
}
