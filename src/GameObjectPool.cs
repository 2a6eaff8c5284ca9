using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab, kept for reuse: a released copy is deactivated under the pool's root and
/// handed out again before a new one is made.
/// </summary>
public class GameObjectPool
{
	GameObject m_Prefab;
	GameObject m_Root;
	readonly Stack<GameObject> m_Free = new Stack<GameObject>();

	public void Initialize(GameObject prefab, GameObject root)
	{
		m_Prefab = prefab;
		m_Root = root;
		m_Free.Clear();
	}

	public GameObject AddChild(GameObject parent)
	{
		GameObject go = null;
		while (m_Free.Count > 0 && go == null)
		{
			go = m_Free.Pop();
		}
		if (go == null)
		{
			go = NGUITools.AddChild(parent, m_Prefab);
		}
		go.transform.SetParent(parent.transform, false);
		go.SetActive(true);
		return go;
	}

	public void Release(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		go.SetActive(false);
		if (m_Root != null)
		{
			go.transform.SetParent(m_Root.transform, false);
		}
		m_Free.Push(go);
	}
}
