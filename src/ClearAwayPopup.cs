using UI;

/// <summary>
/// A popup that tells the player what happened to the city while away (the clear-away popups
/// TeleportManager queues at login). While one of a kind is open, its IsRunning is set and the back
/// key does nothing.
/// </summary>
public abstract class ClearAwayPopup<T> : Popup where T : ClearAwayPopup<T>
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
