using System.Collections.Generic;

/// <summary>
/// The player's presence among friends: online from the boot, and the friends seen online; Logoff
/// takes the player offline when the app quits.
/// </summary>
public class OnlineFriendsManager
{
	HashSet<long> _onlineFriends = new HashSet<long>();

	public OnlineFriendsManager()
	{
		IsOnline = true;
	}

	public bool IsOnline { get; private set; }

	public HashSet<long> OnlineFriends
	{
		get { return _onlineFriends; }
	}

	public void Logoff()
	{
		IsOnline = false;
		_onlineFriends.Clear();
	}
}
