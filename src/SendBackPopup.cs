/// <summary>
/// The popup that tells the player the city was sent back from another kingdom (clear-away 2).
/// </summary>
public class SendBackPopup : ClearAwayPopup<SendBackPopup>
{
}
