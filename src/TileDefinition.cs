/// <summary>
/// One entry of the master tileset: a tile id, its localized name, its type and the prefab that
/// draws it. The prefab is spawned by name through PrefabManager.
/// </summary>
public class TileDefinition
{
	public const string PREFAB_FOLDER = "Prefab/Tiles/";

	public long ID;
	public string PrefabName;
	public string Name;
	public TileType TileType;

	/// <summary>
	/// The route name PVPTile spawns; null until UpdatePrefab, and again after UnloadPrefab.
	/// </summary>
	public string Prefab { get; private set; }

	/// <summary>
	/// Routes the prefab name to its path under Prefab/Tiles, so that spawning the name loads it.
	/// </summary>
	public void UpdatePrefab()
	{
		if (string.IsNullOrEmpty(PrefabName))
		{
			Prefab = null;
			return;
		}
		PrefabManager.Instance.AddRouteMapping(PrefabName, PREFAB_FOLDER + PrefabName);
		Prefab = PrefabName;
	}

	/// <summary>
	/// Drops the route; a second call does nothing.
	/// </summary>
	public void UnloadPrefab()
	{
		if (Prefab == null)
		{
			return;
		}
		PrefabManager.Instance.RemoveRouteMapping(Prefab);
		Prefab = null;
	}
}
