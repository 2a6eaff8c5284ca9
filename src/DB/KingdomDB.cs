using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The live kingdoms (worlds) of the server ("kingdom" records: world_id and hot, its player
	/// count). Every change hands the whole list to PVPMapData, which rebuilds its active kingdoms
	/// from it.
	/// </summary>
	public class KingdomDB : IDBTable
	{
		private Dictionary<string, Hashtable> m_Kingdoms = new Dictionary<string, Hashtable>();

		public string TableName
		{
			get { return "kingdom"; }
		}

		public void UpdateDatas(ArrayList records)
		{
			foreach (object item in records)
			{
				Hashtable record = item as Hashtable;
				if (record != null && record["world_id"] != null)
				{
					m_Kingdoms[record["world_id"].ToString()] = record;
				}
			}
			Publish();
		}

		public void RemoveDatas(ArrayList keys)
		{
			foreach (object key in keys)
			{
				m_Kingdoms.Remove(key.ToString());
			}
			Publish();
		}

		public void Clear()
		{
			m_Kingdoms.Clear();
		}

		/// <summary>
		/// Hands PVPMapData the list as the server's kingdom list reads: {count, list}.
		/// </summary>
		private void Publish()
		{
			Hashtable data = new Hashtable();
			data["count"] = m_Kingdoms.Count;
			data["list"] = new ArrayList(m_Kingdoms.Values);
			PVPMapData.LoadKingdom(data);
		}
	}
}
