/// <summary>
/// A second PrefabManager with its own routes and pools, for the objects that live apart from the
/// map tiles.
/// </summary>
public class PrefabManagerEx : PrefabManager
{
	private static PrefabManagerEx s_Instance;

	public static new PrefabManagerEx Instance
	{
		get
		{
			if (!s_Instance)
			{
				s_Instance = Create<PrefabManagerEx>("PrefabManagerEx");
			}
			return s_Instance;
		}
	}
}
