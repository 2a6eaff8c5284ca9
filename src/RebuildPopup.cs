using UI;

/// <summary>
/// The popup that tells the player the city was burnt down and must be rebuilt (clear-away 1).
/// TeleportManager queues it at login; while it is open (IsRunning) the back key does nothing.
/// </summary>
public class RebuildPopup : Popup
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
