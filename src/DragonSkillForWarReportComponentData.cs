using System.Collections;

/// <summary>
/// A dragon's part in a battle report: its level and the skills it used.
/// </summary>
public class DragonSkillForWarReportComponentData
{
	public int level;
	public ArrayList skills = new ArrayList();

	public virtual void Decode(Hashtable data)
	{
		DatabaseTools.UpdateData(data, "level", ref level);
		if (data["skills"] is ArrayList)
		{
			skills = (ArrayList)data["skills"];
		}
	}
}
