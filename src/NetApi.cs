/// <summary>
/// The game's web API client. No script of the build calls the web API, so it holds no state; a
/// restart drops it.
/// </summary>
public class NetApi
{
	static NetApi _instance;

	public static NetApi inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = new NetApi();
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
