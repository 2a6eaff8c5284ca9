/// <summary>
/// Events of the world map that a tile's view plays, such as a monster being attacked.
/// </summary>
public enum PVPEventType
{
	Attack
}
