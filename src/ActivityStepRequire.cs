using UnityEngine;

/// <summary>
/// The reward steps tab's part telling how the event's points are earned.
/// </summary>
public class ActivityStepRequire : MonoBehaviour
{
	public UILabel desc;

	public void UpdatUI(int activityMainId)
	{
		desc.text = Utils.XLAT(ConfigManager.inst.DB_ActivityMain.GetData(activityMainId).LocDesc);
	}
}
