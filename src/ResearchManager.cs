/// <summary>
/// The city's research.
/// </summary>
public class ResearchManager
{
	static ResearchManager _instance;

	public static ResearchManager inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ResearchManager();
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
