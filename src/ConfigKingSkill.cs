/*
 * Parses the king skill table keyed on its "type" column and serves rows by that type string.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The king skills, by type.
/// </summary>
public class ConfigKingSkill
{
	Dictionary<string, KingSkillInfo> byType;
	Dictionary<int, KingSkillInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<KingSkillInfo, string>(res as Hashtable, "type", out byType, out dicByUniqueId);
	}

	public KingSkillInfo GetByType(string type)
	{
		KingSkillInfo info;
		// BuildDB must have run and the type must be non-null, because byType is read with no null
		// check.
		return byType.TryGetValue(type, out info) ? info : null;
	}

	public void Clear()
	{
		byType = null;
		dicByUniqueId = null;
	}
}
