using DB;

/// <summary>
/// The game's events, as the DB holds them (the "activity" records the server sends).
/// </summary>
public class ActivityManager
{
	const string FALLEN_KNIGHT = "fallen_knight";
	const string KINGDOM_INVASION = "kingdom_invasion";
	const string ALLIANCE_BOSS = "alliance_boss";

	static ActivityManager _inst;

	public static ActivityManager Intance
	{
		get
		{
			if (_inst == null)
			{
				_inst = new ActivityManager();
			}
			return _inst;
		}
	}

	/// <summary>
	/// The fallen knight event; a blank one (activity id 0) while the server has told none.
	/// </summary>
	public ActivityData knightData
	{
		get
		{
			return DBManager.inst.DB_Activity.Get(FALLEN_KNIGHT) ?? new ActivityData();
		}
	}

	/// <summary>
	/// Whether the kingdom invasion is running and names that kingdom.
	/// </summary>
	public bool CanInvade(int kingdomId)
	{
		ActivityData invasion = DBManager.inst.DB_Activity.Get(KINGDOM_INVASION);
		return invasion != null && invasion.IsRunning && invasion.worldIds.Contains(kingdomId);
	}

	/// <summary>
	/// The manager keeps no state of its own; the next Intance is a new one.
	/// </summary>
	public void Dispose()
	{
		_inst = null;
	}

	public event System.Action OnTimeLimitActivityStartNewRound;
	public event System.Action OnTimeLimitActivityFinish;

	/// <summary>
	/// Tells the listeners that the timed event moved to a new round, or ended.
	/// </summary>
	public void TimeLimitActivityChanged(bool finished)
	{
		System.Action handler = finished ? OnTimeLimitActivityFinish : OnTimeLimitActivityStartNewRound;
		if (handler != null)
		{
			handler();
		}
	}

	/// <summary>
	/// The time left of the alliance boss event (the portal's fights); empty while none runs.
	/// </summary>
	public string GetPortalTimeStr()
	{
		ActivityData boss = DBManager.inst.DB_Activity.Get(ALLIANCE_BOSS);
		if (boss == null || !boss.IsRunning)
		{
			return string.Empty;
		}
		return Utils.FormatTime((int)(boss.endTime - NetServerTime.inst.ServerTimestamp), true, true);
	}
}
