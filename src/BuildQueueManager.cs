/// <summary>
/// The city's build queues. Nothing to set up: no script of the build queues a building.
/// </summary>
public class BuildQueueManager
{
	static BuildQueueManager _instance;

	public static BuildQueueManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BuildQueueManager();
			}
			return _instance;
		}
	}

	public void Init()
	{
	}
}
