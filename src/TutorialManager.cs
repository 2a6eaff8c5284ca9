/// <summary>
/// The tutorial: while it runs, the world map opens no first-visit popup; Finish ends it and tells
/// the listeners.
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

	public event System.Action onTutotialFinished;

	public void Finish()
	{
		IsRunning = false;
		if (onTutotialFinished != null)
		{
			onTutotialFinished();
		}
	}
}
