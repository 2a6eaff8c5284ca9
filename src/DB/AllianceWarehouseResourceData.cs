using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// What one player stored in an alliance warehouse: the amount of each resource.
	/// </summary>
	public class AllianceWarehouseResourceData
	{
		public long uid;
		public Dictionary<string, long> amounts = new Dictionary<string, long>();

		/// <summary>
		/// All the resources stored, together.
		/// </summary>
		public long TotalWeight
		{
			get
			{
				long total = 0;
				foreach (long amount in amounts.Values)
				{
					total += amount;
				}
				return total;
			}
		}

		public void Decode(Hashtable record)
		{
			amounts.Clear();
			foreach (DictionaryEntry entry in record)
			{
				long amount = 0;
				DatabaseTools.UpdateData(record, entry.Key.ToString(), ref amount);
				amounts[entry.Key.ToString()] = amount;
			}
		}
	}
}
