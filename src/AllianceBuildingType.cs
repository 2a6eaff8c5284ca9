/// <summary>
/// The kind of an alliance building, the "type" column of the alliance buildings config.
/// </summary>
public enum AllianceBuildingType
{
	FORTRESS = 0,
	TURRET = 1,
	STOREHOUSE = 2,
	FARM = 3,
	SAWMIL = 4,
	MINE = 5,
	HOUSE = 6,
	PORTAL = 7,
	HOSPITAL = 8,
	DRAGON_ALTAR = 9,
}
