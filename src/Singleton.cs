/// <summary>
/// One shared instance of T, made when first asked for.
/// </summary>
public class Singleton<T> where T : class, new()
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new T();
			}
			return _instance;
		}
	}
}
