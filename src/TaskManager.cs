/// <summary>
/// The player's tasks (quests).
/// </summary>
public class TaskManager
{
	static TaskManager _instance;

	public static TaskManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TaskManager();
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
