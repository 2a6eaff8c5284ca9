using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays visual effects: an effect is its prefab instantiated under a parent, known by the guid
/// CreateAndPlay returns until it is deleted. Create makes an effect for its caller to play.
/// </summary>
public class VfxManager
{
	/// <summary>
	/// A playing effect.
	/// </summary>
	private class Vfx : IVfx
	{
		private GameObject m_GameObject;

		public Vfx(GameObject go)
		{
			m_GameObject = go;
		}

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}
	}

	private static VfxManager s_Instance;

	private Dictionary<long, Vfx> m_Effects = new Dictionary<long, Vfx>();
	private long m_NextGuid = 1;

	public static VfxManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new VfxManager();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Starts with no effect playing.
	/// </summary>
	public void Startup()
	{
		foreach (Vfx vfx in m_Effects.Values)
		{
			if (vfx.gameObject)
			{
				Object.Destroy(vfx.gameObject);
			}
		}
		m_Effects.Clear();
	}

	/// <summary>
	/// Plays the effect at the path under the parent; returns its guid, or -1 when the effect
	/// cannot be loaded.
	/// </summary>
	public long CreateAndPlay(string path, Transform parent)
	{
		GameObject prefab = AssetManager.Instance.HandyLoad(path, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			return -1;
		}
		GameObject go = Object.Instantiate(prefab, parent);
		go.SetActive(true);
		long guid = m_NextGuid++;
		m_Effects.Add(guid, new Vfx(go));
		return guid;
	}

	/// <summary>
	/// Stops and removes the effect; an unknown guid is ignored.
	/// </summary>
	public void Delete(long guid)
	{
		Vfx vfx;
		if (m_Effects.TryGetValue(guid, out vfx))
		{
			m_Effects.Remove(guid);
			if (vfx.gameObject)
			{
				Object.Destroy(vfx.gameObject);
			}
		}
	}

	/// <summary>
	/// The playing effect of the guid; null for -1, an unknown guid or an effect whose object is
	/// gone.
	/// </summary>
	public IVfx GetVfxByGuid(long guid)
	{
		Vfx vfx;
		if (m_Effects.TryGetValue(guid, out vfx) && vfx.gameObject)
		{
			return vfx;
		}
		return null;
	}

	public IVfx Get(long guid)
	{
		return GetVfxByGuid(guid);
	}

	/// <summary>
	/// A new inactive copy of the effect at the path: its SimpleVfx when it has one, else its
	/// object; null when the effect cannot be loaded.
	/// </summary>
	public IVfx Create(string path)
	{
		GameObject prefab = AssetManager.Instance.HandyLoad(path, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(prefab);
		go.SetActive(false);
		SimpleVfx simple = go.GetComponent<SimpleVfx>();
		return simple != null ? (IVfx)simple : new Vfx(go);
	}
}
