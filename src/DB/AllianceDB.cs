/*
 * Keys alliance records by alliance id and folds the create, update and remove hooks into one
 * onDataChanged event that carries only the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The alliances, by alliance id.
	/// </summary>
	public class AllianceDB : DBTable<long, AllianceData>
	{
		public event Action<long> onDataChanged;

		public override string TableName
		{
			get { return "alliance"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "alliance_id", ref key);
			return key;
		}

		protected override void Decode(AllianceData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, AllianceData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, AllianceData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(key);
			}
		}

		/// <summary>
		/// Removal raises the same key-only event as a change, so a listener cannot tell the two
		/// apart from the event alone.
		/// </summary>
		protected override void OnRemoved(long key, AllianceData data)
		{
			OnUpdated(key, data);
		}
	}
}
