using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of troops, each with its starting and surviving count; tells when it has laid itself out.
/// </summary>
public class HorizontalTroopList : MonoBehaviour
{
	public UIGrid grid;

	public event Action<HorizontalTroopList> OnTablePositioned;

	public bool positioned;

	List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>> _troops = new List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>();

	public List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>> Troops
	{
		get { return _troops; }
	}

	public void SetData(List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>> troops)
	{
		_troops = troops;
		if (grid != null)
		{
			grid.Reposition();
		}
		positioned = true;
		if (OnTablePositioned != null)
		{
			OnTablePositioned(this);
		}
	}

	public void Clear()
	{
		_troops = new List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>();
		positioned = false;
		OnTablePositioned = null;
	}
}
