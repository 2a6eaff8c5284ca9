/// <summary>
/// The collection screens' state. No script of the build opens them, so it holds no state; a
/// restart drops it.
/// </summary>
public class CollectionUIManager
{
	static CollectionUIManager _instance;

	public static CollectionUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CollectionUIManager();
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
