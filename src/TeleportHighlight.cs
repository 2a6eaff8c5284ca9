/// <summary>
/// The footprint of the player's city that the teleport modes of the world map place: the four
/// tiles a city covers, at the target and at (-1,+1), (+1,+1) and (0,+2) from it.
/// </summary>
public class TeleportHighlight : PlacementHighlight
{
	private TeleportMode m_TeleportMode;

	/// <summary>
	/// allianceBuildingID and data name what is being placed (the building, the alliance or the
	/// city); the footprint is the city's for every mode.
	/// </summary>
	public void Setup(WorldCoordinate target, TeleportMode teleportMode, int allianceBuildingID, object data, bool keepTargetInCenter)
	{
		m_TeleportMode = teleportMode;
		Place(target, keepTargetInCenter);
	}

	public TeleportMode GetTeleportMode()
	{
		return m_TeleportMode;
	}

	public override bool IsCollide(WorldCoordinate location)
	{
		int dx = location.X - m_Target.X;
		int dy = location.Y - m_Target.Y;
		return (dx == 0 && (dy == 0 || dy == 2)) || ((dx == -1 || dx == 1) && dy == 1);
	}
}
