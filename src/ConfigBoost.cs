/*
 * Loads boost rows through ConfigParse and indexes them two ways: by the item they belong to (the
 * Item_InternalID field, column 'id1') in item2Boost, and by row internal id in dicByUniqueId.
 * Both getters return null for unknown ids.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class BoostStaticInfo
{
	public int internalId;
	[Config(Name = "id1")]
	public int Item_InternalID;
	[Config(Name = "category")]
	public BoostCategory Category;
	[Config(Name = "type")]
	public BoostType Type;
	[Config(Name = "onsale")]
	public bool OnSale;
	[Config(Name = "id2")]
	public int ShopItemID;
	[Config(Name = "type_loc")]
	public string Loc_Name;
	[Config(Name = "type_desc_loc")]
	public string Loc_Description = string.Empty;
	[Config(Name = "type_image")]
	public string Image;
}

public class ConfigBoost
{
	Dictionary<int, BoostStaticInfo> item2Boost;
	Dictionary<int, BoostStaticInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	/// <summary>
	/// Returns the live dictionary, not a copy, and it is null after Clear.
	/// </summary>
	public Dictionary<int, BoostStaticInfo> Item2Boosts
	{
		get { return item2Boost; }
	}

	public void BuildDB(object res)
	{
		// The key argument names the Item_InternalID field rather than a column, which is why
		// item2Boost is keyed by item id.
		parse.Parse<BoostStaticInfo, int>(res as Hashtable, "Item_InternalID", out item2Boost, out dicByUniqueId);
	}

	public BoostStaticInfo GetBoost(int internalId)
	{
		if (dicByUniqueId.ContainsKey(internalId))
		{
			return dicByUniqueId[internalId];
		}
		return null;
	}

	public BoostStaticInfo GetBoostByItemInternalId(int internalId)
	{
		if (item2Boost.ContainsKey(internalId))
		{
			return item2Boost[internalId];
		}
		return null;
	}

	/// <summary>
	/// Sets both maps to null, so the getters throw until BuildDB runs again.
	/// </summary>
	public void Clear()
	{
		if (item2Boost != null)
		{
			item2Boost.Clear();
			item2Boost = null;
		}

		if (dicByUniqueId != null)
		{
			dicByUniqueId.Clear();
			dicByUniqueId = null;
		}
	}
}
