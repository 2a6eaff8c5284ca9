using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's items, by item id. Its events name the item by its config's internal id:
	/// onDataChanged on any change, onDataUpdated and onDataRemove besides it.
	/// </summary>
	public class ItemDB : DBTable<string, ItemData>
	{
		public override string TableName
		{
			get { return "item"; }
		}

		protected override string GetKey(Hashtable record)
		{
			string key = null;
			DatabaseTools.UpdateData(record, "item_id", ref key);
			return key ?? string.Empty;
		}

		protected override void Decode(ItemData data, Hashtable record)
		{
			data.Decode(record);
		}

		public event Action<int> onDataChanged;
		public event Action<int> onDataUpdated;
		public event Action<int> onDataRemove;

		protected override void OnCreated(string key, ItemData data)
		{
			Raise(onDataChanged, key);
		}

		protected override void OnUpdated(string key, ItemData data)
		{
			Raise(onDataUpdated, key);
			Raise(onDataChanged, key);
		}

		protected override void OnRemoved(string key, ItemData data)
		{
			Raise(onDataRemove, key);
			Raise(onDataChanged, key);
		}

		static void Raise(Action<int> handler, string key)
		{
			ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(key);
			if (handler != null && info != null)
			{
				handler(info.internalId);
			}
		}
	}
}
