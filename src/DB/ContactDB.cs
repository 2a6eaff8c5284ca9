/*
 * Keeps only the uids of blocked contacts rather than whole records. Records that lack a "uid" are
 * skipped, and removed keys drop their uid.
 */
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The player's contacts ("contacts" records: uid and blocked); blocking holds the uids of the
	/// blocked ones.
	/// </summary>
	public class ContactDB : IDBTable
	{
		public List<long> blocking = new List<long>();

		public string TableName
		{
			get { return "contacts"; }
		}

		public void UpdateDatas(ArrayList records)
		{
			foreach (object item in records)
			{
				Hashtable record = item as Hashtable;
				long uid = 0;
				bool blocked = false;
				if (record == null || !DatabaseTools.UpdateData(record, "uid", ref uid))
				{
					continue;
				}
				DatabaseTools.UpdateData(record, "blocked", ref blocked);
				// Removing the uid before re-adding it keeps each uid in the list at most once,
				// and a record with blocked false unblocks it; for example, uid 5 sent blocked
				// twice is stored once.
				blocking.Remove(uid);
				if (blocked)
				{
					blocking.Add(uid);
				}
			}
		}

		public void RemoveDatas(ArrayList keys)
		{
			foreach (object key in keys)
			{
				blocking.Remove(long.Parse(key.ToString()));
			}
		}

		public void Clear()
		{
			blocking.Clear();
		}
	}
}
