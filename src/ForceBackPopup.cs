using UI;

/// <summary>
/// The popup that tells the player the city was forced back to its kingdom (clear-away 3).
/// TeleportManager queues it at login; while it is open (IsRunning) the back key does nothing.
/// </summary>
public class ForceBackPopup : Popup
{
	public static bool IsRunning { get; private set; }

	public override void OnOpen(UIControler.UIParameter orgParam)
	{
		base.OnOpen(orgParam);
		IsRunning = true;
	}

	public override void OnClose(UIControler.UIParameter orgParam)
	{
		base.OnClose(orgParam);
		IsRunning = false;
	}

	void OnDestroy()
	{
		IsRunning = false;
	}
}
