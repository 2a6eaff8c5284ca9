/// <summary>
/// The popup that tells the player the city was burnt down and must be rebuilt (clear-away 1).
/// </summary>
public class RebuildPopup : ClearAwayPopup<RebuildPopup>
{
}
