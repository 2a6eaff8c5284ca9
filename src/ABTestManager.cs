/// <summary>
/// The A/B test groups the server puts the player in. No script of the build reads a group, so it
/// holds no state; a restart drops it.
/// </summary>
public class ABTestManager
{
	static ABTestManager _instance;

	public static ABTestManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ABTestManager();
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
