using System;
using UnityEngine;

/// <summary>
/// A bar of tab buttons. Tapping a tab or setting SelectedIndex selects it and raises
/// OnSelectedHandler, even when that tab was already selected.
/// </summary>
public class UIButtonBar : MonoBehaviour
{
	public UIButton[] buttons;

	int _selectedIndex;

	public event Action<int> OnSelectedHandler;

	public int SelectedIndex
	{
		get { return _selectedIndex; }
		set
		{
			_selectedIndex = value;
			if (OnSelectedHandler != null)
			{
				OnSelectedHandler(value);
			}
		}
	}

	void Awake()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			int index = i;
			buttons[i].onClick.Add(new EventDelegate(() => SelectedIndex = index));
		}
	}
}
