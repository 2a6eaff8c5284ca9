/// <summary>
/// The popup that tells the player the city was forced back to its kingdom (clear-away 3).
/// </summary>
public class ForceBackPopup : ClearAwayPopup<ForceBackPopup>
{
}
