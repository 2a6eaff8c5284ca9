/*
 * Fills the grid with one copy of the item prefab per skill, replacing the copies of the previous
 * call. ClearData destroys the copies it made.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage of the skill dialog: a row of its skills.
/// </summary>
public class DragonKnightSkillStageRenderer : MonoBehaviour
{
	public UIGrid grid;
	public GameObject itemPrefab;

	private List<GameObject> m_Items = new List<GameObject>();

	public void SetData(List<DragonKnightSkillInfo> skills)
	{
		// Clears first so that calling SetData again does not stack rows.
		ClearData();
		foreach (DragonKnightSkillInfo skill in skills)
		{
			GameObject item = NGUITools.AddChild(grid.gameObject, itemPrefab);
			item.SetActive(true);
			item.GetComponent<DragonKnightSkillItemRenderer>().SetData(skill);
			m_Items.Add(item);
		}
		grid.Reposition();
	}

	public void ClearData()
	{
		foreach (GameObject item in m_Items)
		{
			// Destroy takes effect only at the end of the frame, so hiding the row first takes it
			// off screen at once.
			item.SetActive(false);
			Destroy(item);
		}
		m_Items.Clear();
	}
}
