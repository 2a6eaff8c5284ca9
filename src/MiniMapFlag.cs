/// <summary>
/// The markers the mini map plots: the player's city, the alliance leaders', the members' and
/// the alliance's main fortress.
/// </summary>
public enum MiniMapFlag
{
	Yourself,
	Leader,
	Member,
	Fortress
}
