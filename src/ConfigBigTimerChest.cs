/*
 * Holds the big timer chest table, parsed by ConfigParse and keyed on the 'id' column. datas maps
 * string id to row and dicByUniqueId maps internal id to row. Clear sets both to null, so BuildDB
 * must run again before any GetData call.
 */
using System.Collections;
using System.Collections.Generic;

public class BigTimerChestInfo
{
	public int internalId;
	
	[Config(Name = "id")]
	public string id;
	
	[Config(Name = "reward_id")]
	public int reward_id;
	
	[Config(Name = "reward_value")]
	public int reward_value;
}

public class ConfigBigTimerChest {
	/// <summary>
	/// Despite its name, dicByUniqueId is the internal-id index and datas is the string-id index.
	/// </summary>
	Dictionary<string, BigTimerChestInfo> datas;

	Dictionary<int, BigTimerChestInfo> dicByUniqueId;

	ConfigParse parse = new ConfigParse ();

	public void BuildDB (object res)
	{
		parse.Parse<BigTimerChestInfo, string> (res as Hashtable, "id", out datas, out dicByUniqueId);
	}

	public BigTimerChestInfo GetData (int internalId)
	{
		if (dicByUniqueId.ContainsKey(internalId)) {
			return dicByUniqueId[internalId];
		}
		return null;
	}
	
	public BigTimerChestInfo GetData (string ID)
	{
		if (datas.ContainsKey(ID)) {
			return datas[ID];
		}
		return null;
	}

	public void Clear ()
	{
		if (datas != null) {
			datas.Clear();
			datas = null;
		}
		
		if (dicByUniqueId != null) {
			dicByUniqueId.Clear();
			dicByUniqueId = null;
		}
	}
}
