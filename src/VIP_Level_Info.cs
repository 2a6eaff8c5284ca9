using System.Collections;

/// <summary>
/// A VIP level and the privileges it gives.
/// </summary>
public class VIP_Level_Info
{
	public int internalId;

	[Config(Name = "level")]
	public int Level;

	[Config(Name = "privileges")]
	public ArrayList privileges;

	public bool ContainsPrivilege(string privilege)
	{
		return privileges != null && privileges.Contains(privilege);
	}
}
