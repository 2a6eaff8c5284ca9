/*
 * Holds building level rows. BuildDB reads a header-indexed table into BuildingInfo objects and
 * stores them in datas by internal id and in buildingID_Level by string ID; lookups by name plus
 * level rely on the second map. BuildingInfo turns its raw resource costs into adjusted costs
 * through the benefit calculator. GetBuildingInfosOfZone caches the level 1 rural and urban
 * buildings on its first call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BuildingInfo
{
    /// <summary>
    /// City_Zone values that GetBuildingInfosOfZone compares against; fixed-zone buildings land in
    /// neither of its lists.
    /// </summary>
    public const string CITY_ZONE_RURAL = "rural";
    public const string CITY_ZONE_FIXED = "fixed";
    public const string CITY_ZONE_URBAN = "urban";

	public int internalId;

	public string ID;

	public string Building_Type;

	public string City_Zone;


	public bool Unique;

	public int Building_Lvl;

	public string Requirement_ID_1;

	public string Requirement_ID_2;

	public string Requirement_ID_3;

	public string Requirement_ID_4;

	public int Requirement_Value_1;

	public int Requirement_Value_2;

	public int Requirement_Value_3;

	public int Requirement_Value_4;

	public double Food;

	public double Wood;

	public double Ore;

	public double Silver;

	public double Build_Time;

    /// <summary>
    /// BuildDB never sets this field, so rows it builds keep the 999 initializer.
    /// </summary>
    public int mGold = 999;

    /// <summary>
    /// Each Benefit* cost runs the raw amount through its calc id, clamps it at 0 and truncates it.
    /// Example: 1000 food that the formula turns into 849.6 gives 849, and a negative result gives
    /// 0. Every read recomputes the value, so it follows the current benefits.
    /// </summary>
    public int BenefitFood
    {
        get
        {
            return (int)Mathf.Max(0f, ConfigManager.inst.DB_BenefitCalc.GetFinalData((float)Food, "calc_construct_food_cost"));
        }
    }

    public int BenefitWood
    {
        get
        {
            return (int)Mathf.Max(0f, ConfigManager.inst.DB_BenefitCalc.GetFinalData((float)Wood, "calc_construct_wood_cost"));
        }
    }

    public int BenefitOre
    {
        get
        {
            return (int)Mathf.Max(0f, ConfigManager.inst.DB_BenefitCalc.GetFinalData((float)Ore, "calc_construct_ore_cost"));
        }
    }

    public int BenefitSilver
    {
        get
        {
            return (int)Mathf.Max(0f, ConfigManager.inst.DB_BenefitCalc.GetFinalData((float)Silver, "calc_construct_silver_cost"));
        }
    }

	public string Benefit_ID_1;

	public string Benefit_ID_2;

	public string Benefit_ID_3;

	public double Benefit_Value_1;

	public double Benefit_Value_2;

	public double Benefit_Value_3;

	public int Hero_XP;

	public int Power;

	public string Building_ImagePath;


	public string Building_LOC_ID;

    /// <summary>
    /// Localization keys are derived from ID: 'x_3' gives 'x_3_description' and 'x_3_name'.
    /// Building_LOC_ID is read separately from the 'loc_id' column.
    /// </summary>
    public string Building_Description_LOC_ID
    {
        get
        {
            return ID + "_description";
        }
    }

    public string Building_NAME_LOC_ID
    {
        get
        {
            return ID + "_name";
        }
    }


	/// <summary>
	/// Holds the raw 'type' cell, while Building_Type keeps only the part after the last '@'.
	/// </summary>
	public string Type;

	public int Priority;

	public int Destrotyed;

	/// <summary>
	/// Storage is read from the 'rural_benefits_2' column and GenerateInHour from
	/// 'rural_benefits_1'.
	/// </summary>
	public int Storage;

	public int GenerateInHour;

	public int CollectionMin;

	public int SpeedupGold;

    public bool Benefit_Display_1;

    public bool Benefit_Display_2;

    public bool Benefit_Display_3;
}

public class ConfigBuilding
{
	/// <summary>
	/// Maps a building's full ID, the form GetData(name, level) builds as name_level, to its
	/// internal id. The first row with a given ID wins.
	/// </summary>
	Dictionary<string, int> buildingID_Level;
	public Dictionary<int, BuildingInfo> datas;

    List<BuildingInfo> ruralBuildingInfos;
    List<BuildingInfo> urbanBuildingInfos;
    /// <summary>
    /// Set once GetBuildingInfosOfZone has filled the zone lists; nothing in this class resets it.
    /// </summary>
    bool zoneBuidlingInfoInitalized = false;

	public ConfigBuilding()
	{
		datas = new Dictionary<int, BuildingInfo>();
		buildingID_Level = new Dictionary<string, int>();
	}

	public void BuildDB(object res)
	{
		// Uses the same layout as the other tables: internal-id keys, ArrayList rows and a
		// 'headers' entry. A missing table or header row logs an error and returns.
		var hash = res as Hashtable;

		if (hash == null) {
			D.error ("The Config({0}) load error ; res is not a hashtable or not exsit", this.GetType ());
			return;
		}
		
		var headers = hash ["headers"] as ArrayList;
		
		if (headers == null) {
			D.error ("The Config({0}) load error ; headers is not a hashtable or not exsit", this.GetType ());
			return;
		}
		
		int idIndex = ConfigManager.GetIndex (headers, "id");
		int TypeIndex = ConfigManager.GetIndex (headers, "type");
		int City_ZoneIndex = ConfigManager.GetIndex(headers, "city_zone");
		int UniqueIndex = ConfigManager.GetIndex (headers, "unique");
		int LevelIndex = ConfigManager.GetIndex (headers, "level");
		int Requirement_ID_1Index = ConfigManager.GetIndex (headers, "req_id_1");
		int Requirement_ID_2Index = ConfigManager.GetIndex (headers, "req_id_2");
		int Requirement_ID_3Index = ConfigManager.GetIndex (headers, "req_id_3");
		int Requirement_ID_4Index = ConfigManager.GetIndex (headers, "req_id_4");
		int Requirement_Value_1Index = ConfigManager.GetIndex (headers, "req_value_1");
		int Requirement_Value_2Index = ConfigManager.GetIndex (headers, "req_value_2");
		int Requirement_Value_3Index = ConfigManager.GetIndex (headers, "req_value_3");
		int Requirement_Value_4Index = ConfigManager.GetIndex (headers, "req_value_4");
		int FoodIndex = ConfigManager.GetIndex (headers, "food");
		int WoodIndex = ConfigManager.GetIndex (headers, "wood");
		int OreIndex = ConfigManager.GetIndex (headers, "ore");
		int SilverIndex = ConfigManager.GetIndex (headers, "silver");
		int Build_TimeIndex = ConfigManager.GetIndex (headers, "build_time");
		int Benefit_ID_1Index = ConfigManager.GetIndex (headers, "benefit_id_1");
		int Benefit_ID_2Index = ConfigManager.GetIndex (headers, "benefit_id_2");
		int Benefit_ID_3Index = ConfigManager.GetIndex (headers, "benefit_id_3");
		int Benefit_Value_1Index = ConfigManager.GetIndex (headers, "benefit_value_1");
		int Benefit_Value_2Index = ConfigManager.GetIndex (headers, "benefit_value_2");
		int Benefit_Value_3Index = ConfigManager.GetIndex (headers, "benefit_value_3");
		int Hero_XPIndex = ConfigManager.GetIndex (headers, "hero_xp");
		int Building_ImagePathIndex = ConfigManager.GetIndex (headers, "image_path");
		int PowerIndex = ConfigManager.GetIndex (headers, "power");
		int Building_LOC_IDIndex = ConfigManager.GetIndex (headers, "loc_id");
		// Resolves the same 'type' column as TypeIndex, so Type and Building_Type come from one
		// cell.
		int ObjectCategoryIndex = ConfigManager.GetIndex (headers, "type");
		int PriorityIndex = ConfigManager.GetIndex (headers, "priority");
		int DestroyedIndex = ConfigManager.GetIndex (headers, "destroyed");
		int StorageIndex = ConfigManager.GetIndex (headers, "rural_benefits_2");
		int GenerateInHourIndex = ConfigManager.GetIndex (headers, "rural_benefits_1");
		int CollectionMinIndex = ConfigManager.GetIndex (headers, "collect_min");
		int SpeedupGoldIndex = ConfigManager.GetIndex (headers, "speedup_gold");
        int Benefit_Display_1Index = ConfigManager.GetIndex (headers, "benefit_display_1");
        int Benefit_Display_2Index = ConfigManager.GetIndex (headers, "benefit_display_2");
        int Benefit_Display_3Index = ConfigManager.GetIndex (headers, "benefit_display_3");
        // Drops the header row so the loop sees only data rows; this modifies the caller's table.
        hash.Remove ("headers");

		foreach (object key in hash.Keys) {
			var data = new BuildingInfo ();

			if (!int.TryParse (key.ToString (), out data.internalId))
				continue;

			var _array = hash [key] as ArrayList;
			
			if (_array == null)
				continue;

			data.ID = ConfigManager.GetString (_array, idIndex);
            // Only the text after the last '@' becomes Building_Type. 'a@b' gives 'b', and text
            // with no '@' is kept whole.
            var buildingTypeArr = ConfigManager.GetString (_array, TypeIndex).Split ('@');
			data.Building_Type = buildingTypeArr [buildingTypeArr.Length -1];
			data.City_Zone = (ConfigManager.GetString (_array, City_ZoneIndex));


			data.Unique = ConfigManager.GetBool (_array, UniqueIndex);

			data.Building_Lvl = ConfigManager.GetInt (_array, LevelIndex);

			data.Requirement_ID_1 = ConfigManager.GetString (_array, Requirement_ID_1Index);

			data.Requirement_ID_2 = ConfigManager.GetString (_array, Requirement_ID_2Index);

			data.Requirement_ID_3 = ConfigManager.GetString (_array, Requirement_ID_3Index);

			data.Requirement_ID_4 = ConfigManager.GetString (_array, Requirement_ID_4Index);

			data.Requirement_Value_1 = ConfigManager.GetInt (_array, Requirement_Value_1Index);

			data.Requirement_Value_2 = ConfigManager.GetInt (_array, Requirement_Value_2Index);

			data.Requirement_Value_3 = ConfigManager.GetInt (_array, Requirement_Value_3Index);

			data.Requirement_Value_4 = ConfigManager.GetInt (_array, Requirement_Value_4Index);

			data.Food = ConfigManager.GetDouble (_array, FoodIndex);

			data.Wood = ConfigManager.GetDouble (_array, WoodIndex);

			data.Ore = ConfigManager.GetDouble (_array, OreIndex);

			data.Silver = ConfigManager.GetDouble (_array, SilverIndex);

			data.Build_Time = ConfigManager.GetDouble (_array, Build_TimeIndex);

			data.Benefit_ID_1 = ConfigManager.GetString (_array, Benefit_ID_1Index);

			data.Benefit_ID_2 = ConfigManager.GetString (_array, Benefit_ID_2Index);

			data.Benefit_ID_3 = ConfigManager.GetString (_array, Benefit_ID_3Index);

			data.Benefit_Value_1 = ConfigManager.GetDouble (_array, Benefit_Value_1Index);

			data.Benefit_Value_2 = ConfigManager.GetDouble (_array, Benefit_Value_2Index);

			data.Benefit_Value_3 = ConfigManager.GetDouble (_array, Benefit_Value_3Index);

			data.Hero_XP = ConfigManager.GetInt (_array, Hero_XPIndex);

			data.Building_ImagePath = ConfigManager.GetString (_array, Building_ImagePathIndex);

			data.Power = ConfigManager.GetInt (_array, PowerIndex);

			data.Building_LOC_ID = ConfigManager.GetString (_array, Building_LOC_IDIndex);

            data.Type = ConfigManager.GetString (_array, ObjectCategoryIndex);

			data.Priority = ConfigManager.GetInt (_array, PriorityIndex);

			data.Destrotyed = ConfigManager.GetInt (_array, DestroyedIndex);

			data.Storage = ConfigManager.GetInt (_array, StorageIndex);

			data.GenerateInHour = ConfigManager.GetInt (_array, GenerateInHourIndex);

			data.CollectionMin = ConfigManager.GetInt (_array, CollectionMinIndex);

			data.SpeedupGold = ConfigManager.GetInt (_array, SpeedupGoldIndex);

            data.Benefit_Display_1 = ConfigManager.GetBool(_array, Benefit_Display_1Index);

            data.Benefit_Display_2 = ConfigManager.GetBool(_array, Benefit_Display_2Index);

            data.Benefit_Display_3 = ConfigManager.GetBool(_array, Benefit_Display_3Index);

			// The ID map is filled apart from PushData; a repeated ID keeps the internal id first
			// recorded for it.
			PushData (data.internalId, data);

			if (!buildingID_Level.ContainsKey(data.ID))
			{
				buildingID_Level.Add(data.ID, data.internalId);
			}
		}
	}
	
	/// <summary>
	/// GetDataByID and GetData(string) perform the same lookup by full ID.
	/// </summary>
	public BuildingInfo GetDataByID (string buildId)
	{
		if (buildingID_Level.ContainsKey(buildId)) {
			return datas [buildingID_Level[buildId]];
		}
		return null;
	}
	
	/// <summary>
	/// Builds the ID from name and level, so ('b', 3) looks up 'b_3'. Returns null when that level
	/// has no row.
	/// </summary>
	public BuildingInfo GetData (string buildName, int level)
	{
		string id = buildName + "_" + level.ToString();
		if (buildingID_Level.ContainsKey(id)) {
			return datas [buildingID_Level[id]];
		}
		return null;
	}

	/// <summary>
	/// Looks two levels above currentLevel: level 4 returns the row for level 6, or null if that
	/// level does not exist.
	/// </summary>
	public BuildingInfo GetHighestInfo (string buildingName, int currentLevel)
	{
		currentLevel += 2;
		return GetData(buildingName, currentLevel);
	}
	
	public BuildingInfo GetData (string buildingId_Lvl)
	{
		if (buildingID_Level.ContainsKey(buildingId_Lvl)) {
			return datas [buildingID_Level [buildingId_Lvl]];
		}
		return null;
	}


	public Dictionary<int, BuildingInfo>.ValueCollection Values {
		get { 
			return datas.Values; 
		}
	}

	/// <summary>
	/// Public, so other code can add rows. An internal id already present is left as is and is not
	/// registered with ConfigManager again.
	/// </summary>
	public void PushData (int internalId, BuildingInfo data)
	{
		if (!datas.ContainsKey (internalId)) {
			datas.Add (internalId, data);
			ConfigManager.inst.AddData (internalId, data);
		}
	}

	/// <summary>
	/// Empties the maps but keeps the zone lists and their flag, so GetBuildingInfosOfZone still
	/// returns the lists it built before.
	/// </summary>
	public void Clear ()
	{
		if (datas != null) {
			datas.Clear ();
		}

		if (buildingID_Level != null) {
			buildingID_Level.Clear();
		}
	}

	public BuildingInfo GetData (int internalId)
	{
		if (datas.ContainsKey (internalId)) {
			return datas [internalId];
		}
		
		return null;
	}


    /// <summary>
    /// cityZone is cast to City.ZONE_TYPE. Only Rural and Urban have lists, and any other value
    /// returns null. The returned lists are the shared cache, so a caller's changes show up for
    /// every later caller.
    /// </summary>
    public List<BuildingInfo> GetBuildingInfosOfZone(int cityZone)
    {
        // The lists are built from datas on the first call only, from level 1 rows whose City_Zone
        // is exactly 'rural' or 'urban'. A later BuildDB does not update them.
        if (!zoneBuidlingInfoInitalized)
        {
            ruralBuildingInfos = new List<BuildingInfo>();
            urbanBuildingInfos = new List<BuildingInfo>();
            using (var itr = datas.GetEnumerator())
            {
                while (itr.MoveNext())
                {
                    if (itr.Current.Value.Building_Lvl == 1)
                    {
                        if (itr.Current.Value.City_Zone == BuildingInfo.CITY_ZONE_RURAL)
                        {
                            ruralBuildingInfos.Add(itr.Current.Value);
                        }
                        else if (itr.Current.Value.City_Zone == BuildingInfo.CITY_ZONE_URBAN)
                        {
                            urbanBuildingInfos.Add(itr.Current.Value);
                        }
                    }
                }
            }
            zoneBuidlingInfoInitalized = true;
        }

        switch ((City.ZONE_TYPE)cityZone)
        {
            case City.ZONE_TYPE.Rural:
                return ruralBuildingInfos;
            case City.ZONE_TYPE.Urban:
                return urbanBuildingInfos;
        }
        return null;
    }
}
