using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a sound ("Path").
/// </summary>
public class GuardActionSFX : GuardAction
{
	public string Path;

	public override void Decode(GameObject go, object orgData)
	{
		base.Decode(go, orgData);
		DB.DatabaseTools.UpdateData(orgData as Hashtable, "Path", ref Path);
	}

	public override void Process(RoundPlayer player)
	{
		// player is ignored; the decoded Path plays on every Process call.
		AudioManager.Instance.PlaySound(Path, false);
	}
}
