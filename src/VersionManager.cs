/// <summary>
/// The client and resource versions checked at boot. No script of the build reads them, so it holds
/// no state; a deep restart drops it.
/// </summary>
public class VersionManager
{
	static VersionManager _instance;

	public static VersionManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new VersionManager();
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
