/*
 * Parses the kingdom buff table keyed on "id" and serves rows by internal id through Get.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The kingdom buffs, by internal id.
/// </summary>
public class ConfigKingdomBuff
{
	Dictionary<string, KingdomBuffInfo> datas;
	Dictionary<int, KingdomBuffInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<KingdomBuffInfo, string>(res as Hashtable, "id", out datas, out dicByUniqueId);
	}

	public KingdomBuffInfo Get(int internalId)
	{
		KingdomBuffInfo info;
		// BuildDB must have run, because dicByUniqueId is read with no null check and Clear sets
		// it to null.
		return dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		datas = null;
		dicByUniqueId = null;
	}
}
