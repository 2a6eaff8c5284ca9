/*
 * Keeps player records keyed by uid and raises onDataChanged with the uid whenever a record is
 * created or changed.
 */
using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The players' records, by uid.
	/// </summary>
	public class UserDB : DBTable<long, UserData>
	{
		public event Action<long> onDataChanged;

		public override string TableName
		{
			get { return "user"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long uid = 0;
			DatabaseTools.UpdateData(record, "uid", ref uid);
			return uid;
		}

		protected override void Decode(UserData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, UserData data)
		{
			// Creation reuses the change handler, so listeners need only one event.
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, UserData data)
		{
			// Skipped when no listener is subscribed.
			if (onDataChanged != null)
			{
				onDataChanged(key);
			}
		}
	}
}
