/// <summary>
/// What a map tile holds. The numbers are the TILE_TYPE column of the tileset and the keys of the
/// default tileset; every type that PVPTile draws from its own switch lies below Wonder, and the
/// types drawn from the default assets (Wonder and after) lie at or above it.
/// </summary>
public enum TileType
{
	Terrain = 0,
	Water = 1,
	Mountain = 2,
	StaticTerrain = 3,
	WonderTree = 4,
	City = 5,
	Camp = 6,
	Resource1 = 7,
	Resource2 = 8,
	Resource3 = 9,
	Resource4 = 10,
	Encounter = 11,
	GveCamp = 12,
	EventVisitNPC = 13,
	Digsite = 14,
	WorldBoss = 15,
	AllianceFortress = 16,
	AllianceWarehouse = 17,
	AllianceSuperMine = 18,
	AlliancePortal = 19,
	AllianceHospital = 20,
	AllianceTemple = 21,
	Wonder = 22,
	WonderTower = 23,
	MineTreasure = 24,
	OutLandShabagi = 25,
	OutLandBull = 26,
	OutLandBlackVulcan = 27
}
