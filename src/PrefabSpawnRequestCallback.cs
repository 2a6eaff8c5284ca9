using UnityEngine;

/// <summary>
/// Called when a spawn request of PrefabManager finishes, with the object (null when the prefab
/// could not be loaded) and the request's user data.
/// </summary>
public delegate void PrefabSpawnRequestCallback(GameObject go, object userData);
