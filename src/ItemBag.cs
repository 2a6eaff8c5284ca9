using System;
using System.Collections;

/// <summary>
/// The player's bag: how many of an item the player holds (the DB's item records) and the use of
/// items through the server.
/// </summary>
public class ItemBag
{
	public const string USE_ITEM_ACTION = "Item:useItem";

	private static ItemBag s_Instance;

	public static ItemBag Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new ItemBag();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// The items live in the DB, filled by the server's replies; there is nothing to set up.
	/// </summary>
	public void Initialize()
	{
	}

	/// <summary>
	/// Drops the bag; the next Instance starts anew.
	/// </summary>
	public void Dispose()
	{
		s_Instance = null;
	}

	public int GetItemCount(string itemId)
	{
		DB.ItemData item = DB.DBManager.inst.DB_Item.Get(itemId);
		return item == null ? 0 : item.count;
	}

	/// <summary>
	/// Asks the server to use count of the item, with the extra parameters the item needs (for
	/// example the teleport target); the callback gets the server's reply.
	/// </summary>
	public void UseItem(string itemId, Hashtable extra, Action<bool, object> callback, int count)
	{
		Hashtable request = extra == null ? new Hashtable() : new Hashtable(extra);
		request["item_id"] = itemId;
		request["count"] = count;
		MessageHub.inst.GetPortByAction(USE_ITEM_ACTION).SendRequest(request, callback, true);
	}

	/// <summary>
	/// The kinds of item of the Items table; a row of no kind named here is props.
	/// </summary>
	public enum ItemType
	{
		props,
		item,
		equipment,
		equipment_scroll,
		dk_equipment,
		dk_equipment_scroll
	}

	/// <summary>
	/// How many the player holds of the item of that internal id.
	/// </summary>
	public int GetItemCount(int itemId)
	{
		ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(itemId);
		return info == null ? 0 : GetItemCount(info.ID);
	}
}
