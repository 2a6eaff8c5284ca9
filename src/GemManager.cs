/// <summary>
/// The gems set in the lord's equipment.
/// </summary>
public class GemManager
{
	static GemManager _instance;

	public static GemManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GemManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Nothing to set up: no script of the build reads this manager.
	/// </summary>
	public void Init()
	{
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
