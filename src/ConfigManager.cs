/*
 * The shared instance is created on first use with every table empty. Init then fills each table
 * from its own file, and ClearData empties all of them and the row registry. Callers read rows
 * through the table fields, and three selectors pick the dragon-knight or the main equipment table
 * by bag type. The cell helpers return empty text, zero or false for a short row, a missing column
 * or a cell that does not parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Owns the config tables, loaded by Init from the data files under Resources/Config, and a
/// registry of every row by internal id. Its static helpers read the header-plus-rows form of a
/// table: a column index by header name, and typed cells with defaults for a missing column or an
/// empty cell.
/// </summary>
public class ConfigManager
{
	static ConfigManager _inst;

	/// <summary>
	/// The first read creates the instance, and every later read returns that same one.
	/// </summary>
	public static ConfigManager inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new ConfigManager();
			}
			return _inst;
		}
	}

	/// <summary>
	/// All table fields are created here or further down. Field initializers run when the instance
	/// is built, before Init, so Init and ClearData may name fields declared after them.
	/// </summary>
	public ConfigBenefitCalc DB_BenefitCalc = new ConfigBenefitCalc();
	public ConfigBuilding DB_Building = new ConfigBuilding();
	public ConfigProperties DB_Properties = new ConfigProperties();
	public ConfigKingdomBuff DB_KingdomBuff = new ConfigKingdomBuff();
	public ConfigKingSkill DB_KingSkill = new ConfigKingSkill();
	public ConfigUnit_Statistics DB_Unit_Statistics = new ConfigUnit_Statistics();

	/// <summary>
	/// The row registry is filled by AddData and keyed by internal id; ClearData empties it.
	/// </summary>
	Dictionary<int, object> _allDatas = new Dictionary<int, object>();

	/// <summary>
	/// Each table loads on its own. A missing file is logged and skipped, and the tables after it
	/// still load.
	/// </summary>
	public void Init()
	{
		Load("Properties", DB_Properties.BuildDB);
		Load("BenefitCalc", DB_BenefitCalc.BuildDB);
		Load("Building", DB_Building.BuildDB);
		Load("KingdomBuff", DB_KingdomBuff.BuildDB);
		Load("KingSkill", DB_KingSkill.BuildDB);
		Load("Unit_Statistics", DB_Unit_Statistics.BuildDB);
		Load("PlayerProfile", DB_PlayerProfile.BuildDB);
		Load("WonderTitle", DB_WonderTitle.BuildDB);
		Load("EquipmentMain", DB_EquipmentMain.BuildDB);
		Load("DragonKnightEquipmentMain", DB_DragonKnightEquipmentMain.BuildDB);
		Load("GameConfig", DB_GameConfig.BuildDB);
		Load("AllianceBuildings", DB_AllianceBuildings.BuildDB);
		Load("WorldBoss", DB_WorldBoss.BuildDB);
		Load("WorldEncount", DB_WorldEncount.BuildDB);
		Load("FestivalVisit", DB_FestivalVisit.BuildDB);
		Load("Items", DB_Items.BuildDB);
		Load("Artifact", DB_Artifact.BuildDB);
		Load("EquipmentScroll", DB_EquipmentScroll.BuildDB);
		Load("DragonKnightEquipmentScroll", DB_DragonKnightEquipmentScroll.BuildDB);
		Load("EquipmentProperty", DB_EquipmentProperty.BuildDB);
		Load("DragonKnightEquipmentProperty", DB_DragonKnightEquipmentProperty.BuildDB);
		Load("Hero_Point", DB_Hero_Point.BuildDB);
		Load("Achievement", DB_Achievement.BuildDB);
		Load("AchievementMain", DB_AchievementMain.BuildDB);
		Load("ActivityMain", DB_ActivityMain.BuildDB);
		Load("ActivityMainSub", DB_ActivityMainSub.BuildDB);
		Load("ActivityReward", DB_ActivityReward.BuildDB);
		Load("DragonKnightTalent", DB_DragonKnightTalent.BuildDB);
		Load("DragonKnightLevel", DB_DragonKnightLevel.BuildDB);
		Load("DungeonMain", DB_DungeonMain.BuildDB);
		Load("DungeonMonsterGroup", DungeonMonsterGroup.BuildDB);
		Load("DungeonMonsterMain", DungeonMonsterMain.BuildDB);
		Load("VIP_Level", DB_VIP_Level.BuildDB);
		Load("MagicSelter", DB_MagicSelter.BuildDB);
		Load("DragonKnightSkill", DB_DragonKnightSkill.BuildDB);
		Load("BigTimerChest", DB_BigTimerChest.BuildDB);
		Load("Boost", DB_Boost.BuildDB);
		Load("BuildingIdle", DB_BuildingIdle.BuildDB);
		Load("BuildingIdleCommon", DB_BuildingIdleCommon.BuildDB);
	}

	/// <summary>
	/// Reads Config/&lt;table&gt; from Resources as text and passes the parsed result to that
	/// table's BuildDB.
	/// </summary>
	static void Load(string table, Action<object> buildDB)
	{
		TextAsset asset = Resources.Load<TextAsset>("Config/" + table);
		if (asset == null)
		{
			// When the file is missing, that table's BuildDB is not called during this Init.
			D.error("The Config({0}) load error ; no data file", table);
			return;
		}
		// The result of Utils.Json2Object is passed on as it is, and each BuildDB makes its own
		// cast, for example to Hashtable.
		buildDB(Utils.Json2Object(asset.text, false));
	}

	/// <summary>
	/// Clears every table that Init loads, then the row registry last.
	/// </summary>
	public void ClearData()
	{
		DB_BenefitCalc.Clear();
		DB_Building.Clear();
		DB_Properties.Clear();
		DB_KingdomBuff.Clear();
		DB_KingSkill.Clear();
		DB_Unit_Statistics.Clear();
		DB_PlayerProfile.Clear();
		DB_WonderTitle.Clear();
		DB_EquipmentMain.Clear();
		DB_DragonKnightEquipmentMain.Clear();
		DB_GameConfig.Clear();
		DB_AllianceBuildings.Clear();
		DB_WorldBoss.Clear();
		DB_WorldEncount.Clear();
		DB_FestivalVisit.Clear();
		DB_Items.Clear();
		DB_Artifact.Clear();
		DB_EquipmentScroll.Clear();
		DB_DragonKnightEquipmentScroll.Clear();
		DB_EquipmentProperty.Clear();
		DB_DragonKnightEquipmentProperty.Clear();
		DB_Hero_Point.Clear();
		DB_Achievement.Clear();
		DB_AchievementMain.Clear();
		DB_ActivityMain.Clear();
		DB_ActivityMainSub.Clear();
		DB_ActivityReward.Clear();
		DB_DragonKnightTalent.Clear();
		DB_DragonKnightLevel.Clear();
		DB_DungeonMain.Clear();
		DungeonMonsterGroup.Clear();
		DungeonMonsterMain.Clear();
		DB_VIP_Level.Clear();
		DB_MagicSelter.Clear();
		DB_DragonKnightSkill.Clear();
		DB_BigTimerChest.Clear();
		DB_Boost.Clear();
		DB_BuildingIdle.Clear();
		DB_BuildingIdleCommon.Clear();
		_allDatas.Clear();
	}

	/// <summary>
	/// Registers a row under its internal id; the first row of an id stays.
	/// </summary>
	public void AddData(int internalId, object data)
	{
		// A second row with an id already present is dropped without an error. With rows A then B
		// both under id 7, the registry keeps A.
		if (!_allDatas.ContainsKey(internalId))
		{
			_allDatas.Add(internalId, data);
		}
	}

	/// <summary>
	/// IndexOf compares with Equals, so the header must match exactly, case included. A missing
	/// header or null headers give -1, which every cell getter treats as a missing column.
	/// </summary>
	public static int GetIndex(ArrayList headers, string name)
	{
		return headers == null ? -1 : headers.IndexOf(name);
	}

	static object Cell(ArrayList row, int index)
	{
		// A null row, or any index outside the row (including -1 from GetIndex), gives null
		// instead of an exception.
		return row == null || index < 0 || index >= row.Count ? null : row[index];
	}

	public static string GetString(ArrayList row, int index)
	{
		object cell = Cell(row, index);
		// A null cell becomes empty text. Other values are formatted with the invariant culture,
		// so a cell holding 1.5 reads "1.5" under any device locale.
		return cell == null ? string.Empty : Convert.ToString(cell, CultureInfo.InvariantCulture);
	}

	public static double GetDouble(ArrayList row, int index)
	{
		double value;
		// Float style allows surrounding spaces, a sign, a decimal point and an exponent, but no
		// thousands separator. So "2e3" gives 2000, while "1,000", "abc" or empty text give 0.
		return double.TryParse(GetString(row, index), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static int GetInt(ArrayList row, int index)
	{
		// The cast truncates toward zero and does not round: "3.9" gives 3 and "-2.7" gives -2.
		return (int)GetDouble(row, index);
	}

	public static bool GetBool(ArrayList row, int index)
	{
		// The text is trimmed and lowered first, so " TRUE " counts as true and "False" as false.
		string cell = GetString(row, index).Trim().ToLowerInvariant();
		// Any other text falls back to its number: "1" or "0.5" is true, and "0", empty or "yes"
		// is false.
		return cell == "true" || (cell != "false" && GetDouble(row, index) != 0);
	}

	public ConfigPlayerProfile DB_PlayerProfile = new ConfigPlayerProfile();
	public ConfigWonderTitle DB_WonderTitle = new ConfigWonderTitle();
	/// <summary>
	/// These are two tables of one row type, one per bag, and GetEquipmentMain picks between them.
	/// </summary>
	public ConfigTable<ConfigEquipmentMainInfo> DB_EquipmentMain = new ConfigTable<ConfigEquipmentMainInfo>();
	public ConfigTable<ConfigEquipmentMainInfo> DB_DragonKnightEquipmentMain = new ConfigTable<ConfigEquipmentMainInfo>();

	/// <summary>
	/// The equipment table of the bag.
	/// </summary>
	public ConfigTable<ConfigEquipmentMainInfo> GetEquipmentMain(BagType bagType)
	{
		// Only BagType.DragonKnight selects the dragon-knight table; every other bag type gets the
		// main one.
		return bagType == BagType.DragonKnight ? DB_DragonKnightEquipmentMain : DB_EquipmentMain;
	}
	public ConfigGameConfig DB_GameConfig = new ConfigGameConfig();
	public ConfigAllianceBuildings DB_AllianceBuildings = new ConfigAllianceBuildings();
	public ConfigTable<WorldBossStaticInfo> DB_WorldBoss = new ConfigTable<WorldBossStaticInfo>();
	public ConfigTable<WorldEncounterData> DB_WorldEncount = new ConfigTable<WorldEncounterData>();
	public ConfigTable<FestivalVisitInfo> DB_FestivalVisit = new ConfigTable<FestivalVisitInfo>();
	public ConfigItems DB_Items = new ConfigItems();
	public ConfigArtifact DB_Artifact = new ConfigArtifact();
	public ConfigEquipmentScroll DB_EquipmentScroll = new ConfigEquipmentScroll();
	/// <summary>
	/// The dragon-knight scroll and property tables are separate instances of the same classes,
	/// each loaded from its own file by Init.
	/// </summary>
	public ConfigEquipmentScroll DB_DragonKnightEquipmentScroll = new ConfigEquipmentScroll();
	public ConfigEquipmentProperty DB_EquipmentProperty = new ConfigEquipmentProperty();
	public ConfigEquipmentProperty DB_DragonKnightEquipmentProperty = new ConfigEquipmentProperty();

	public ConfigEquipmentScroll GetEquipmentScroll(BagType bagType)
	{
		// As in GetEquipmentMain, every bag type except DragonKnight gets the main table.
		return bagType == BagType.DragonKnight ? DB_DragonKnightEquipmentScroll : DB_EquipmentScroll;
	}

	public ConfigEquipmentProperty GetEquipmentProperty(BagType bagType)
	{
		return bagType == BagType.DragonKnight ? DB_DragonKnightEquipmentProperty : DB_EquipmentProperty;
	}
	public ConfigHero_Point DB_Hero_Point = new ConfigHero_Point();
	public ConfigTable<AchievementInfo> DB_Achievement = new ConfigTable<AchievementInfo>();
	public ConfigTable<AchievementMainInfo> DB_AchievementMain = new ConfigTable<AchievementMainInfo>();
	public ConfigTable<ActivityMainInfo> DB_ActivityMain = new ConfigTable<ActivityMainInfo>();
	public ConfigTable<ActivityMainSubInfo> DB_ActivityMainSub = new ConfigTable<ActivityMainSubInfo>();
	public ConfigActivityReward DB_ActivityReward = new ConfigActivityReward();
	public ConfigDragonKnightTalent DB_DragonKnightTalent = new ConfigDragonKnightTalent();
	public ConfigDragonKnightLevel DB_DragonKnightLevel = new ConfigDragonKnightLevel();
	public ConfigDungeonMain DB_DungeonMain = new ConfigDungeonMain();
	public ConfigTable<DungeonMonsterGroupStaticInfo> DungeonMonsterGroup = new ConfigTable<DungeonMonsterGroupStaticInfo>();
	public ConfigTable<DungeonMonsterMainStaticInfo> DungeonMonsterMain = new ConfigTable<DungeonMonsterMainStaticInfo>();
	public ConfigVIPLevel DB_VIP_Level = new ConfigVIPLevel();
	public ConfigMagicSelter DB_MagicSelter = new ConfigMagicSelter();
	public ConfigDragonKnightSkill DB_DragonKnightSkill = new ConfigDragonKnightSkill();
	public ConfigBigTimerChest DB_BigTimerChest = new ConfigBigTimerChest();
	public ConfigBoost DB_Boost = new ConfigBoost();
	public ConfigBuildingIdle DB_BuildingIdle = new ConfigBuildingIdle();
	public ConfigBuildingIdleCommon DB_BuildingIdleCommon = new ConfigBuildingIdleCommon();
}
