using System;
using System.Collections;

/// <summary>
/// Helpers for the alliance buildings of the map: their durability and garrison, the loading of
/// their record and troop capacity from the server, and the alliance boss summoning.
/// </summary>
public static class AllianceBuildUtils
{
	public const string CAPACITY_ACTION = "Alliance:getBuildingCapacity";
	public const string INFO_ACTION = "Alliance:getBuildingInfo";

	/// <summary>
	/// Loads the fortress's troop capacity into its MaxTroopsCount, then calls back (also when the
	/// server refuses).
	/// </summary>
	public static void LoadMaxTroopCount(DB.AllianceFortressData fortressData, Action callback)
	{
		LoadCapacity(fortressData.Location, TileType.AllianceFortress, callback);
	}

	public static long GetCurrentTroopCount(DB.AllianceFortressData fortressData)
	{
		return fortressData.CurrentTroopsCount;
	}

	public static long GetMyTroopId(DB.AllianceFortressData fortressData)
	{
		return fortressData.MyTroopId;
	}

	/// <summary>
	/// Loads the troop capacity of the alliance building at the location into its record, then
	/// calls back (also when the server refuses).
	/// </summary>
	public static void LoadAllianceBuildingMaxTroopCount(Coordinate location, TileType type, Action callback)
	{
		LoadCapacity(location, type, callback);
	}

	/// <summary>
	/// Loads the record of the alliance building at the location (the reply's records refresh the
	/// DB), then calls back (also when the server refuses).
	/// </summary>
	public static void LoadAllianceBuildingInfo(Coordinate location, TileType type, Action callback)
	{
		MessageHub.inst.GetPortByAction(INFO_ACTION).SendRequest(LocationRequest(location, type), (ret, data) =>
		{
			if (callback != null)
			{
				callback();
			}
		}, true);
	}

	/// <summary>
	/// Whether the building is at its full durability (and has any).
	/// </summary>
	public static bool IsFullDurability(DB.AllianceBuildingData building)
	{
		return building.MaxDurability > 0 && building.Durability >= building.MaxDurability;
	}

	/// <summary>
	/// Whether the player has a troop stationed in the building.
	/// </summary>
	public static bool HasMyTroop(DB.AllianceBuildingData building)
	{
		return building.MyTroopId != 0 || building.Troops.ContainsKey(PlayerData.inst.uid);
	}

	/// <summary>
	/// Whether any troop is stationed in the building.
	/// </summary>
	public static bool HasTroop(DB.AllianceBuildingData building)
	{
		return building.Troops.Count > 0 || building.CurrentTroopsCount > 0;
	}

	/// <summary>
	/// Where the boss summoning of the player's alliance stands: activated while the alliance's
	/// boss is alive, ready to activate once the portal's energy reaches the donation cap, else
	/// still collecting energy (also without a portal).
	/// </summary>
	public static DB.AlliancePortalData.BossSummonState GetAlliancePortalBossSummonState()
	{
		DB.AlliancePortalData portal = DB.DBManager.inst.DB_AlliancePortal.GetAlliancePortalData();
		if (portal == null)
		{
			return DB.AlliancePortalData.BossSummonState.DONATING;
		}
		DB.AllianceBossData boss = DB.DBManager.inst.DB_AllianceBoss.Get(portal.AllianceId);
		if (boss != null && boss.CurrentHealth > 0)
		{
			return DB.AlliancePortalData.BossSummonState.ACTIVATED_TO_RALLY;
		}
		GameConfigInfo energyMax = ConfigManager.inst.DB_GameConfig.GetData("alliance_boss_donate_energy_max");
		if (energyMax != null && portal.CurrentEnergy >= energyMax.ValueInt)
		{
			return DB.AlliancePortalData.BossSummonState.CAN_ACTIVATE;
		}
		return DB.AlliancePortalData.BossSummonState.DONATING;
	}

	private static Hashtable LocationRequest(Coordinate location, TileType type)
	{
		Hashtable request = new Hashtable();
		request["world_id"] = location.K;
		request["map_x"] = location.X;
		request["map_y"] = location.Y;
		request["tile_type"] = (int)type;
		return request;
	}

	private static void LoadCapacity(Coordinate location, TileType type, Action callback)
	{
		MessageHub.inst.GetPortByAction(CAPACITY_ACTION).SendRequest(LocationRequest(location, type), (ret, data) =>
		{
			Hashtable reply = data as Hashtable;
			long capacity = 0;
			if (ret && reply != null && DatabaseTools.UpdateData(reply, "capacity", ref capacity))
			{
				DB.AllianceBuildingData building = GetBuilding(location, type);
				if (building != null)
				{
					building.MaxTroopsCount = capacity;
				}
			}
			if (callback != null)
			{
				callback();
			}
		}, true);
	}

	private static DB.AllianceBuildingData GetBuilding(Coordinate location, TileType type)
	{
		DB.DBManager db = DB.DBManager.inst;
		switch (type)
		{
			case TileType.AllianceFortress:
				return db.DB_AllianceFortress.GetDataByCoordinate(location);
			case TileType.AllianceWarehouse:
				return db.DB_AllianceWarehouse.GetWarehouseDataByCoordinate(location);
			case TileType.AllianceSuperMine:
				return db.DB_AllianceSuperMine.GetDataByCoordinate(location);
			case TileType.AlliancePortal:
				return db.DB_AlliancePortal.GetDataByCoordinate(location);
			case TileType.AllianceHospital:
				return db.DB_AllianceHospital.GetDataByCoordinate(location);
			case TileType.AllianceTemple:
				return db.DB_AllianceTemple.GetDataByCoordinate(location);
			default:
				return null;
		}
	}
}
