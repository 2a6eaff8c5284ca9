/*
 * Keys boss records by alliance id and folds the create, update and remove hooks into the single
 * onDataChanged event. UpdateDatas stores a loaded boss record directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The bosses of the alliances, by alliance id.
	/// </summary>
	public class AllianceBossDB : DBTable<long, AllianceBossData>
	{
		public event Action<AllianceBossData> onDataChanged;

		public override string TableName
		{
			get { return "alliance_boss"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "alliance_id", ref key);
			return key;
		}

		protected override void Decode(AllianceBossData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, AllianceBossData data)
		{
			OnUpdated(key, data);
		}

		/// <summary>
		/// Creation and removal both route here, so subscribers cannot tell the three cases apart
		/// from the event alone.
		/// </summary>
		protected override void OnUpdated(long key, AllianceBossData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(data);
			}
		}

		protected override void OnRemoved(long key, AllianceBossData data)
		{
			OnUpdated(key, data);
		}

		/// <summary>
		/// Takes the boss record of an "alliance:loadBoss" reply, loaded at that server time.
		/// </summary>
		public void UpdateDatas(Hashtable record, long updateTime)
		{
			if (record == null)
			{
				return;
			}
			long key = GetKey(record);
			AllianceBossData data = Get(key);
			if (data == null)
			{
				data = new AllianceBossData();
				// The record is added straight to datas without OnCreated, so a new boss fires the
				// one event below, as an existing boss does.
				datas.Add(key, data);
			}
			data.Decode(record);
			// Set after Decode, because Decode reads no update time from the record.
			data.UpdateTime = updateTime;
			OnUpdated(key, data);
		}
	}
}
