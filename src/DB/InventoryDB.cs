using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The equipment of one bag, by item id: the player's own items, and the items of other players
	/// (the third-party inventory) that came with their profiles.
	/// </summary>
	public class InventoryDB : DBTable<long, InventoryItemData>
	{
		readonly BagType m_BagType;
		readonly string m_TableName;

		/// <summary>
		/// Raised with the owner's uid and the item id when an item comes or changes.
		/// </summary>
		public event Action<long, long> onDataUpdated;

		public InventoryDB(BagType bagType, string tableName)
		{
			m_BagType = bagType;
			m_TableName = tableName;
		}

		public override string TableName
		{
			get { return m_TableName; }
		}

		protected override long GetKey(Hashtable record)
		{
			long itemId = 0;
			DatabaseTools.UpdateData(record, "item_id", ref itemId);
			return itemId;
		}

		protected override void Decode(InventoryItemData data, Hashtable record)
		{
			data.Decode(record, m_BagType);
		}

		protected override void OnCreated(long key, InventoryItemData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, InventoryItemData data)
		{
			if (onDataUpdated != null)
			{
				onDataUpdated(data.uid, key);
			}
		}

		/// <summary>
		/// The player's own item of that id, or null.
		/// </summary>
		public InventoryItemData GetMyItemByItemID(long itemId)
		{
			InventoryItemData item = Get(itemId);
			return item != null && item.uid == PlayerData.inst.uid ? item : null;
		}

		/// <summary>
		/// Whether the player owns an equipment of that slot type.
		/// </summary>
		public bool HasMyEquipmentByType(int type)
		{
			foreach (InventoryItemData item in datas.Values)
			{
				if (item.uid == PlayerData.inst.uid && item.equipment != null && item.equipment.type == type)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The item that player wears in that slot, or null.
		/// </summary>
		public InventoryItemData GetEquippedItemByType(long uid, int type)
		{
			foreach (InventoryItemData item in datas.Values)
			{
				if (item.uid == uid && item.equipped && item.equipment != null && item.equipment.type == type)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Drops the items of other players.
		/// </summary>
		public void ClearThirdPartyInventory()
		{
			List<long> others = new List<long>();
			foreach (KeyValuePair<long, InventoryItemData> pair in datas)
			{
				if (pair.Value.uid != PlayerData.inst.uid)
				{
					others.Add(pair.Key);
				}
			}
			foreach (long itemId in others)
			{
				datas.Remove(itemId);
			}
		}
	}
}
