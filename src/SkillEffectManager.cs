/// <summary>
/// The skill effects playing on screen. No script of the build plays one, so StopAll has nothing to
/// stop.
/// </summary>
public class SkillEffectManager
{
	static SkillEffectManager _instance;

	public static SkillEffectManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SkillEffectManager();
			}
			return _instance;
		}
	}

	public void StopAll(bool immediately)
	{
	}
}
