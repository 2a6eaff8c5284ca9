/// <summary>
/// The cache of downloaded files. No script of the build caches a file, so it holds no state; a
/// deep restart drops it.
/// </summary>
public class CacheManager
{
	static CacheManager _instance;

	public static CacheManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CacheManager();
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
