using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the dragon of one side of a battle report.
/// </summary>
public class DragonSkillForWarReportComponent : MonoBehaviour
{
	public UILabel labelLevel;

	public DragonSkillForWarReportComponentData data;

	public void FeedData<T>(Hashtable dragon) where T : DragonSkillForWarReportComponentData, new()
	{
		T d = new T();
		d.Decode(dragon);
		data = d;
		labelLevel.text = d.level.ToString();
	}
}
