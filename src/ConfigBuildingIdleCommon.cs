/*
 * Loads shared idle building text rows keyed by 'id' through ConfigParse into a string-id map and
 * an internal-id map. Clear sets both maps to null.
 */
using System.Collections;
using System.Collections.Generic;

public class BuildingIdleCommonInfo
{
	public long internalId;
	
	[Config(Name = "id")]
	public string id;
	
	[Config(Name = "content")]
	public string content;
}

public class ConfigBuildingIdleCommon{
	
	Dictionary<string, BuildingIdleCommonInfo> datas;
	Dictionary<long, BuildingIdleCommonInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<BuildingIdleCommonInfo, string>(res as Hashtable, "id", out datas, out dicByUniqueId);
	}
	
#region public funtions
	
	public void Clear ()
	{
		if (datas != null) {
			datas.Clear ();
			datas = null;
		}
		
		if (dicByUniqueId != null) {
			dicByUniqueId.Clear ();
			dicByUniqueId = null;
		}
	}
	
	/// <summary>
	/// Checks dicByUniqueId for null, so it returns null after Clear instead of throwing.
	/// </summary>
	public BuildingIdleCommonInfo GetBuildingIdleCommonInfo (long internalId)
	{
		if (dicByUniqueId != null && dicByUniqueId.ContainsKey (internalId)) {
			return dicByUniqueId [internalId];
		}
		
		return null;
	}
	
	/// <summary>
	/// Has no null check, unlike the internal-id lookup, so calling it after Clear throws
	/// NullReferenceException.
	/// </summary>
	public BuildingIdleCommonInfo GetBuildingIdleCommonInfo(string id)
	{
		if (datas.ContainsKey(id))
		{
			return datas[id];
		}
		
		return null;
	}
	
#endregion
}
