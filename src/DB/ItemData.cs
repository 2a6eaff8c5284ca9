using System.Collections;

namespace DB
{
	/// <summary>
	/// An item the player holds, and how many.
	/// </summary>
	public class ItemData
	{
		public string itemId;
		public int count;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "item_id", ref itemId);
			DatabaseTools.UpdateData(record, "count", ref count);
		}
	}
}
