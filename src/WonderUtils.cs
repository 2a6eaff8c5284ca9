using System;
using System.Collections;
using UI;

/// <summary>
/// Helpers of the kingdom thrones (wonders) and their towers.
/// </summary>
public static class WonderUtils
{
	/// <summary>
	/// Asks the server how many troops the throne of a kingdom holds, and hands the number on. A
	/// refused request or a reply without a number calls nothing.
	/// </summary>
	public static void LoadWonderMaxTroopCount(int worldId, Action<long> onCapacity)
	{
		Hashtable request = new Hashtable();
		request["world_id"] = worldId;
		LoadCapacity(request, onCapacity);
	}

	/// <summary>
	/// The same for one tower of the throne.
	/// </summary>
	public static void LoadWonderTowerMaxTroopCount(int worldId, int towerId, Action<long> onCapacity)
	{
		Hashtable request = new Hashtable();
		request["world_id"] = worldId;
		request["tower_id"] = towerId;
		LoadCapacity(request, onCapacity);
	}

	public static void ShowKingdomTreasury(int kingdomId)
	{
		UIManager.inst.OpenDlg("Wonder/KingdomTreasuryDlg", new KingdomTreasuryDlg.Parameter() { kingdomId = kingdomId }, true, true, true);
	}

	private static void LoadCapacity(Hashtable request, Action<long> onCapacity)
	{
		RequestManager.inst.SendRequest("wonder:getWonderCapacity", request, (ret, data) =>
		{
			Hashtable reply = data as Hashtable;
			long capacity;
			if (ret && reply != null && reply["capacity"] != null && long.TryParse(reply["capacity"].ToString(), out capacity))
			{
				onCapacity(capacity);
			}
		}, true);
	}
}
