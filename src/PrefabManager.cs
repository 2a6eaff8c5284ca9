using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns prefabs by route name: a name is routed to the asset path it loads from, spawns finish on
/// a later frame, and destroyed objects go back to a pool per name for the next spawn. Components
/// implementing IRecycle hear when their object is handed out and taken back.
/// </summary>
public class PrefabManager : MonoBehaviour
{
	private static PrefabManager s_Instance;

	private Dictionary<string, string> m_Routes = new Dictionary<string, string>();
	private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
	private Dictionary<string, Stack<GameObject>> m_Pool = new Dictionary<string, Stack<GameObject>>();
	private Dictionary<GameObject, string> m_Spawned = new Dictionary<GameObject, string>();
	private List<PrefabSpawnRequest> m_Requests = new List<PrefabSpawnRequest>();

	public static PrefabManager Instance
	{
		get
		{
			if (!s_Instance)
			{
				s_Instance = Create<PrefabManager>("PrefabManager");
			}
			return s_Instance;
		}
	}

	protected static T Create<T>(string name) where T : PrefabManager
	{
		GameObject go = new GameObject(name);
		DontDestroyOnLoad(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Spawning the name loads the prefab at that path; a name routed again takes the new path.
	/// </summary>
	public void AddRouteMapping(string name, string path)
	{
		m_Routes[name] = path;
	}

	public void RemoveRouteMapping(string name)
	{
		m_Routes.Remove(name);
		m_Prefabs.Remove(name);
	}

	/// <summary>
	/// Queues a spawn of the named prefab under the parent; on a later frame the object is made
	/// (or taken from the pool) and the callback gets it with the user data.
	/// </summary>
	public PrefabSpawnRequest SpawnAsync(string name, Transform parent, PrefabSpawnRequestCallback callback, object userData)
	{
		PrefabSpawnRequest request = new PrefabSpawnRequest();
		request.name = name;
		request.parent = parent;
		request.callback = callback;
		request.userData = userData;
		m_Requests.Add(request);
		return request;
	}

	/// <summary>
	/// Takes back an object this manager spawned: with recycle it goes, inactive, to the pool of its
	/// name; otherwise, or when this manager did not spawn it, it is destroyed.
	/// </summary>
	public void Destroy(GameObject go, bool recycle)
	{
		if (!go)
		{
			return;
		}
		string name;
		if (!m_Spawned.TryGetValue(go, out name))
		{
			Object.Destroy(go);
			return;
		}
		foreach (IRecycle recyclable in go.GetComponentsInChildren<IRecycle>(true))
		{
			recyclable.OnFinalize();
		}
		if (!recycle)
		{
			m_Spawned.Remove(go);
			Object.Destroy(go);
			return;
		}
		go.SetActive(false);
		go.transform.SetParent(transform, false);
		Pool(name).Push(go);
	}

	/// <summary>
	/// Drops every pending spawn; their callbacks are not called.
	/// </summary>
	public void CancelAllSpawnRequests()
	{
		foreach (PrefabSpawnRequest request in m_Requests)
		{
			request.cancel = true;
		}
		m_Requests.Clear();
	}

	/// <summary>
	/// Destroys the pooled objects and forgets the loaded prefabs.
	/// </summary>
	public void ClearCache()
	{
		foreach (Stack<GameObject> pool in m_Pool.Values)
		{
			foreach (GameObject go in pool)
			{
				if (go)
				{
					m_Spawned.Remove(go);
					Object.Destroy(go);
				}
			}
		}
		m_Pool.Clear();
		m_Prefabs.Clear();
	}

	void Update()
	{
		if (m_Requests.Count == 0)
		{
			return;
		}
		PrefabSpawnRequest[] requests = m_Requests.ToArray();
		m_Requests.Clear();
		foreach (PrefabSpawnRequest request in requests)
		{
			if (request.cancel)
			{
				continue;
			}
			GameObject go = Spawn(request.name, request.parent);
			if (request.callback != null)
			{
				request.callback(go, request.userData);
			}
		}
	}

	private GameObject Spawn(string name, Transform parent)
	{
		Stack<GameObject> pool = Pool(name);
		while (pool.Count > 0)
		{
			GameObject pooled = pool.Pop();
			if (pooled)
			{
				pooled.transform.SetParent(parent, false);
				pooled.SetActive(true);
				Initialize(pooled);
				return pooled;
			}
		}
		GameObject prefab = LoadPrefab(name);
		if (prefab == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(prefab, parent);
		go.name = name;
		go.SetActive(true);
		m_Spawned[go] = name;
		Initialize(go);
		return go;
	}

	private GameObject LoadPrefab(string name)
	{
		GameObject prefab;
		if (m_Prefabs.TryGetValue(name, out prefab) && prefab)
		{
			return prefab;
		}
		string path;
		if (string.IsNullOrEmpty(name) || !m_Routes.TryGetValue(name, out path))
		{
			D.warn("[PrefabManager] no route for prefab '{0}'", name);
			return null;
		}
		prefab = AssetManager.Instance.HandyLoad(path, typeof(GameObject)) as GameObject;
		if (prefab != null)
		{
			m_Prefabs[name] = prefab;
		}
		return prefab;
	}

	private static void Initialize(GameObject go)
	{
		foreach (IRecycle recyclable in go.GetComponentsInChildren<IRecycle>(true))
		{
			recyclable.OnInitialize();
		}
	}

	/// <summary>
	/// A copy of the prefab under the parent, at once, taken from the prefab's pool when one is
	/// there; Destroy takes it back.
	/// </summary>
	public GameObject Spawn(GameObject prefab, Transform parent)
	{
		string key = "#" + prefab.GetInstanceID();
		Stack<GameObject> pool = Pool(key);
		while (pool.Count > 0)
		{
			GameObject pooled = pool.Pop();
			if (pooled)
			{
				pooled.transform.SetParent(parent, false);
				Initialize(pooled);
				return pooled;
			}
		}
		GameObject go = Object.Instantiate(prefab, parent);
		m_Spawned[go] = key;
		Initialize(go);
		return go;
	}

	private Stack<GameObject> Pool(string name)
	{
		Stack<GameObject> pool;
		if (!m_Pool.TryGetValue(name, out pool))
		{
			pool = new Stack<GameObject>();
			m_Pool.Add(name, pool);
		}
		return pool;
	}

	/// <summary>
	/// Takes back a spawned object into its pool.
	/// </summary>
	public void Destroy(GameObject go)
	{
		Destroy(go, true);
	}
}
