using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's items, by item id.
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
	}
}
