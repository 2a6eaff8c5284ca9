using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The hero's levels, by level: the experience each level starts at.
/// </summary>
public class ConfigHero_Point
{
	Dictionary<int, HeroPointInfo> byLevel;
	Dictionary<int, HeroPointInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<HeroPointInfo, int>(res as Hashtable, "Level", out byLevel, out dicByUniqueId);
	}

	public HeroPointInfo this[int level]
	{
		get
		{
			HeroPointInfo info;
			return byLevel != null && byLevel.TryGetValue(level, out info) ? info : null;
		}
	}

	/// <summary>
	/// The highest level; 0 when the table is empty.
	/// </summary>
	public int MaxLevel
	{
		get
		{
			int max = 0;
			if (byLevel != null)
			{
				foreach (int level in byLevel.Keys)
				{
					max = System.Math.Max(max, level);
				}
			}
			return max;
		}
	}

	public void Clear()
	{
		byLevel = null;
		dicByUniqueId = null;
	}
}
