/// <summary>
/// The tutorial: while it runs, the world map opens no first-visit popup.
/// </summary>
public class TutorialManager
{
	private static TutorialManager s_Instance;

	public static TutorialManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new TutorialManager();
			}
			return s_Instance;
		}
	}

	public bool IsRunning;
}
