using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses the copies of a template: AddChild gives the released copies again, first released
/// first, else a new copy, last under the parent (where a new copy goes, so rows keep their
/// order); Release hides a copy and keeps it under the root; Clear destroys the kept copies.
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
			GameObject go = _free[0];
			_free.RemoveAt(0);
			if (go != null)
			{
				go.transform.SetParent(parent.transform, false);
				go.transform.SetAsLastSibling();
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

	/// <summary>
	/// Destroys the released copies.
	/// </summary>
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
