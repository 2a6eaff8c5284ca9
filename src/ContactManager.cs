using System;
using System.Collections;

/// <summary>
/// Blocks and unblocks other players; the reply's "contacts" records update DB_Contacts before
/// the callback runs.
/// </summary>
public static class ContactManager
{
	public static void BlockUser(long uid, Action<bool, object> callback)
	{
		Send("Contacts:block", uid, callback);
	}

	public static void UnblockUser(long uid, Action<bool, object> callback)
	{
		Send("Contacts:unblock", uid, callback);
	}

	static void Send(string action, long uid, Action<bool, object> callback)
	{
		Hashtable param = new Hashtable();
		param["target_uid"] = uid;
		MessageHub.inst.GetPortByAction(action).SendRequest(param, callback, true);
	}
}
