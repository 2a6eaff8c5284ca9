/// <summary>
/// The player's alliance.
/// </summary>
public class AllianceManager
{
	static AllianceManager _instance;

	public static AllianceManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AllianceManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Nothing to set up: no script of the build reads this manager.
	/// </summary>
	public void Initialize()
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
