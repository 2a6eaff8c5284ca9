using UI;

/// <summary>
/// The banner of a timed event played in rounds: the event's image and names, the time left of the
/// round and of the whole event, and its detail dialog.
/// </summary>
public class RoundActivityUIData : ActivityBaseUIData
{
	readonly RoundActivityData data;

	public RoundActivityUIData(RoundActivityData data)
	{
		this.data = data;
	}

	public override ActivityType Type
	{
		get { return ActivityType.TimeLimit; }
	}

	public override string TimePre
	{
		get { return "event_ends_in"; }
	}

	public override IconData GetADIconData()
	{
		ActivityMainSubInfo sub = ConfigManager.inst.DB_ActivityMainSub.GetData(data.CurrentRound.ActivitySubConfigID);
		ActivityMainInfo main = ConfigManager.inst.DB_ActivityMain.GetData(sub.ActivityMainID);
		return new IconData(main.ImagePath, new string[] { Utils.XLAT(main.LocName), Utils.XLAT(sub.LocName) });
	}

	public override int GetRemainTime()
	{
		return (int)(data.CurrentRound.endTime - NetServerTime.inst.ServerTimestamp);
	}

	public int GetTotalRemainTime()
	{
		return (int)(data.endTime - NetServerTime.inst.ServerTimestamp);
	}

	public override void DisplayActivityDetail()
	{
		ActivityDetailDlg.Parameter param = new ActivityDetailDlg.Parameter();
		param.data = data;
		UIManager.inst.OpenDlg("Activity/ActivityDetailDlg", param, true, true, true);
	}
}
