/// <summary>
/// What the banner of an event shows and opens: its kind, the term put before its time left
/// ("{1}" is the time), its icon, the seconds left, and its details.
/// </summary>
public abstract class ActivityBaseUIData
{
	public enum ActivityType
	{
		Festival,
		AllianceBoss,
		TimeLimit
	}

	public abstract ActivityType Type { get; }

	public abstract string TimePre { get; }

	public abstract IconData GetADIconData();

	public abstract int GetRemainTime();

	public abstract void DisplayActivityDetail();
}
