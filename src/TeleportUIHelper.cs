/// <summary>
/// Names of the teleport kinds that the teleport highlight is set up with.
/// </summary>
public class TeleportUIHelper
{
	/// <summary>
	/// The item or rule a teleport uses: an advance teleport crystal, or the return to the home
	/// kingdom.
	/// </summary>
	public enum TeleportType
	{
		ADVANCE_CRYSTAL = 1,
		KIGNDOM_BACK = 2
	}
}
