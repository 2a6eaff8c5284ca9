/// <summary>
/// What a tap or a drag on the world map does: open the tile circle (Normal), move a teleport
/// footprint or a turret, pick the target of a single-target spell, or move an area spell.
/// </summary>
public enum PVPMapMode
{
	Normal,
	Teleport,
	Turret,
	SingleSpell,
	MultipleSpell,
}
