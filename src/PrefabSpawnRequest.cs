using UnityEngine;

/// <summary>
/// A pending spawn of PrefabManager. Setting cancel drops it: its callback is never called.
/// </summary>
public class PrefabSpawnRequest
{
	public string name;
	public Transform parent;
	public PrefabSpawnRequestCallback callback;
	public object userData;
	public bool cancel;
}
