// The project's prefabs, as their prefab files hold them: the host registers each prefab that the game
// opens or instantiates whose blank placeholder would not do (its name is not its component's, or
// its scripts need parts, templates or wiring), one file a game area. Parts are children carrying
// their components; buttons, toggles and inputs call the handlers that the inspector would set.
using System;
using UnityEngine;

public static partial class Program
{
	public static void RegisterPrefabs()
	{
		RegisterWorldMapPrefabs();
		RegisterCityPrefabs();
		RegisterEventPrefabs();
		RegisterProfilePrefabs();
		RegisterDragonKnightPrefabs();
		RegisterDragonKnightScreenPrefabs();
		RegisterReportPrefabs();
	}

	/// <summary>
	/// The prefab at the path carrying T (and the blank parts of its serialized fields).
	/// </summary>
	static T Prefab<T>(string path) where T : Component
	{
		return Resources.RegisterPrefab(path, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// A part of the prefab: a child named name carrying T.
	/// </summary>
	static T Part<T>(Component owner, string name) where T : Component
	{
		return Resources.AddPart(owner.gameObject, name, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// The object's button (added when it has none), whose click calls target's method.
	/// </summary>
	static UIButton OnClick(Component button, MonoBehaviour target, string method)
	{
		if (button.GetComponent<UIButton>() == null)
		{
			Resources.AddToPrefab(button.gameObject, typeof(UIButton));
		}
		UIButton b = button.GetComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	/// <summary>
	/// The view's buttons that have no field: pairs of a part's name and the view's handler it calls.
	/// </summary>
	static void NamedButtons(MonoBehaviour view, params string[] namesAndHandlers)
	{
		for (int i = 0; i < namesAndHandlers.Length; i += 2)
		{
			OnClick(Resources.AddPart(view.gameObject, namesAndHandlers[i]).transform, view, namesAndHandlers[i + 1]);
		}
	}
}
