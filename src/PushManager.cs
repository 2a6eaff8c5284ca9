/// <summary>
/// The server push channel. The stand-in's pushes reach MessageHub through RequestManager, so it
/// holds no state; a restart and the app's quit drop it.
/// </summary>
public class PushManager
{
	static PushManager _instance;

	public static PushManager inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PushManager();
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
