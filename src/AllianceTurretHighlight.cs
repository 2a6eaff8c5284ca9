/// <summary>
/// The alliance turret that the turret mode of the world map places: one tile.
/// </summary>
public class AllianceTurretHighlight : PlacementHighlight
{
	/// <summary>
	/// internalID names the turret's alliance building config; the footprint is one tile for each.
	/// </summary>
	public void Setup(WorldCoordinate target, int internalID, bool keepTargetInCenter)
	{
		Place(target, keepTargetInCenter);
	}

	public override bool IsCollide(WorldCoordinate location)
	{
		return location.X == m_Target.X && location.Y == m_Target.Y;
	}
}
