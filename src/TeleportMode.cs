/// <summary>
/// Why the map is in teleport mode: which relocation the teleport highlight places.
/// </summary>
public enum TeleportMode
{
	ADVANCE_TELEPORT,
	KINGDOM_TELEPORT_BACK,
	ALLIANCE_TELEPORT,
	PLACE_FORTRESS,
	WORLD_TELEPORT
}
