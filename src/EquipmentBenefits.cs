/*
 * Rebuilds a table of labels from a Benefits set. It destroys the previous rows, then copies the
 * hidden template once for each benefit, sets the text to the property name and formatted value,
 * and repositions the table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists benefits in a table, one row a benefit: its property's name and its value.
/// </summary>
public class EquipmentBenefits : MonoBehaviour
{
	public UIScrollView scrollView;
	public UITable table;
	public UILabel itemTemplate;

	private List<GameObject> m_Rows = new List<GameObject>();

	public void Init(Benefits benefits)
	{
		foreach (GameObject row in m_Rows)
		{
			row.SetActive(false);
			Destroy(row);
		}
		m_Rows.Clear();
		// The template stays hidden so it is never laid out as a row; each copy is switched on by
		// itself.
		itemTemplate.gameObject.SetActive(false);
		foreach (KeyValuePair<string, float> pair in benefits.benefits)
		{
			PropertyDefinition property = ConfigManager.inst.DB_Properties[pair.Key];
			// A benefit whose property lookup gives null gets no row.
			if (property == null)
			{
				continue;
			}
			GameObject row = NGUITools.AddChild(table.gameObject, itemTemplate.gameObject);
			row.SetActive(true);
			row.GetComponent<UILabel>().text = property.Name + " " + Utils.GetBenefitValueString(property.Format, pair.Value);
			m_Rows.Add(row);
		}
		table.Reposition();
	}
}
