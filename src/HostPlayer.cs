using DB;

/// <summary>
/// The local player's VIP state, from its user record: its VIP level's privileges, and whether its
/// VIP time runs.
/// </summary>
public class HostPlayer
{
	public long uid
	{
		get { return PlayerData.inst.uid; }
	}

	public VIP_Level_Info VIPLevelInfo
	{
		get
		{
			UserData user = PlayerData.inst.userData;
			return ConfigManager.inst.DB_VIP_Level.GetByLevel(user == null ? 0 : user.vipLevel);
		}
	}

	public bool VIPActive
	{
		get
		{
			UserData user = PlayerData.inst.userData;
			return user != null && user.vipEndTime > NetServerTime.inst.ServerTimestamp;
		}
	}
}
