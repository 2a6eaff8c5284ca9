/// <summary>
/// The local player as the one playing on this device.
/// </summary>
public class HostPlayer
{
	public long uid
	{
		get { return PlayerData.inst.uid; }
	}
}
