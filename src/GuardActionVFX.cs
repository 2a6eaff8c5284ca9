using System.Collections;
using UnityEngine;

/// <summary>
/// Plays an effect ("Path") at a point of the object the script is read on ("AttachPoint", a path
/// of child names), with "Position", "Rotation" and "Scale" as [x, y, z].
/// </summary>
public class GuardActionVFX : GuardAction
{
	public string Path;
	public Vector3 Position = Vector3.zero;
	public Vector3 Rotation = Vector3.zero;
	public Vector3 Scale = Vector3.one;
	public GameObject AttachPoint;

	public override void Decode(GameObject go, object orgData)
	{
		base.Decode(go, orgData);
		Hashtable data = orgData as Hashtable;
		string attachPoint = null;
		DB.DatabaseTools.UpdateData(data, "Path", ref Path);
		DB.DatabaseTools.UpdateData(data, "AttachPoint", ref attachPoint);
		AttachPoint = GuardVFXHelper.GetAttachPoint(go, attachPoint);
		if (data["Position"] is ArrayList)
		{
			Position = GuardVFXHelper.ParseVector3(data["Position"]);
		}
		if (data["Rotation"] is ArrayList)
		{
			Rotation = GuardVFXHelper.ParseVector3(data["Rotation"]);
		}
		if (data["Scale"] is ArrayList)
		{
			Scale = GuardVFXHelper.ParseVector3(data["Scale"]);
		}
	}

	/// <summary>
	/// Nothing plays when the attach point was not found.
	/// </summary>
	public override void Process(RoundPlayer player)
	{
		if (AttachPoint)
		{
			GuardVFXHelper.PlayVFX(Path, Position, Rotation, Scale, AttachPoint.transform);
		}
	}
}
