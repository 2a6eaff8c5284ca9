/// <summary>
/// The store packages on sale, as the server tells them. No script of the build reads it, so it
/// holds no state; a restart drops it.
/// </summary>
public class IAPStorePackagePayload
{
	static IAPStorePackagePayload _instance;

	public static IAPStorePackagePayload Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new IAPStorePackagePayload();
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
