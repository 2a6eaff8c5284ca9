/// <summary>
/// The queue of popups the game shows on its own (news, offers). No script of the build queues one,
/// so it holds no state; a restart drops it.
/// </summary>
public class PopupManager
{
	static PopupManager _instance;

	public static PopupManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PopupManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Drops the instance; the next run starts a new one.
	/// </summary>
	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
