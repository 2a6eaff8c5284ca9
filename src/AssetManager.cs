using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the game's assets by path (prefabs, text assets) and keeps what it loaded until its temp
/// data is cleared. A path that loads nothing gives null.
/// </summary>
public class AssetManager
{
	private static AssetManager s_Instance;

	private Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

	public static AssetManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new AssetManager();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Starts with no asset held.
	/// </summary>
	public void Init()
	{
		m_Loaded.Clear();
	}

	/// <summary>
	/// The asset at the path, of the type when one is given.
	/// </summary>
	public Object HandyLoad(string path, Type type)
	{
		string key = path + "|" + (type == null ? string.Empty : type.FullName);
		Object asset;
		if (m_Loaded.TryGetValue(key, out asset) && asset)
		{
			return asset;
		}
		asset = type == null ? Resources.Load(path) : Resources.Load(path, type);
		if (asset == null)
		{
			D.warn("[AssetManager] cannot load {0}", path);
			return null;
		}
		m_Loaded[key] = asset;
		return asset;
	}

	/// <summary>
	/// The asset at the path, of the type when one is given, not kept.
	/// </summary>
	public Object Load(string path, Type type)
	{
		return type == null ? Resources.Load(path) : Resources.Load(path, type);
	}

	/// <summary>
	/// Logs the assets held.
	/// </summary>
	public void PrintContent()
	{
		Debug.Log("[AssetManager] " + m_Loaded.Count + " assets: " + string.Join(", ", m_Loaded.Keys));
	}

	public void ClearTempData()
	{
		m_Loaded.Clear();
	}
}
