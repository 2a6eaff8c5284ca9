/// <summary>
/// The Google Play Games sign-in. No script of the build signs in through it, so there is never a
/// login result to ignore.
/// </summary>
public class GooglePlayGameManager
{
	static GooglePlayGameManager _instance;

	public static GooglePlayGameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GooglePlayGameManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Drops the result of a sign-in still under way; none is.
	/// </summary>
	public void IgnoreLoginResult()
	{
	}
}
