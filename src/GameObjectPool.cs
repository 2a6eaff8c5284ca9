using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of a template, reused: AddChild gives a released copy (or a new one) under the parent,
/// Release parks a copy, inactive, under the root, Clear destroys the parked copies. The template
/// and root stay for the next AddChild.
/// </summary>
public class GameObjectPool
{
	GameObject _template;
	GameObject _root;
	readonly List<GameObject> _free = new List<GameObject>();

	public void Initialize(GameObject template, GameObject root)
	{
		_template = template;
		_root = root;
	}

	public GameObject AddChild(GameObject parent)
	{
		while (_free.Count > 0)
		{
			GameObject go = _free[_free.Count - 1];
			_free.RemoveAt(_free.Count - 1);
			if (go != null)
			{
				go.transform.SetParent(parent.transform, false);
				return go;
			}
		}
		return NGUITools.AddChild(parent, _template);
	}

	public void Release(GameObject go)
	{
		go.SetActive(false);
		go.transform.SetParent(_root.transform, false);
		_free.Add(go);
	}

	public void Clear()
	{
		foreach (GameObject go in _free)
		{
			if (go != null)
			{
				Object.Destroy(go);
			}
		}
		_free.Clear();
	}
}
