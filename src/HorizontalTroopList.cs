using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of troops, one cell each with its starting and surviving count; tells when it has laid
/// itself out.
/// </summary>
public class HorizontalTroopList : MonoBehaviour
{
	public UIGrid grid;
	public TroopItemRenderer itemTemplate;

	public event Action<HorizontalTroopList> OnTablePositioned;

	public bool positioned;

	List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>> _troops = new List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>();
	readonly List<GameObject> _items = new List<GameObject>();

	public List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>> Troops
	{
		get { return _troops; }
	}

	public void SetData(List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>> troops)
	{
		// Keeps the caller's list itself, not a copy.
		_troops = troops;
		// Items are added to any already there; call Clear first to replace them.
		foreach (KeyValuePair<TroopInfo, KeyValuePair<int, int>> troop in troops)
		{
			GameObject item = NGUITools.AddChild(grid.gameObject, itemTemplate.gameObject);
			item.SetActive(true);
			item.GetComponent<TroopItemRenderer>().SetData(troop.Value.Key, troop.Value.Value);
			_items.Add(item);
		}
		grid.Reposition();
		// Set before the event so handlers already see positioned as true.
		positioned = true;
		if (OnTablePositioned != null)
		{
			OnTablePositioned(this);
		}
	}

	public void Clear()
	{
		foreach (GameObject item in _items)
		{
			item.SetActive(false);
			Destroy(item);
		}
		_items.Clear();
		_troops = new List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>();
		positioned = false;
		// This drops every subscriber, so listeners must subscribe again after Clear.
		OnTablePositioned = null;
	}
}
