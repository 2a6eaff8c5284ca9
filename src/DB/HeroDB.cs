/*
 * Keeps heroes by owner uid and raises onDataUpdated with that uid, not the hero, whenever one is
 * created or changed.
 */
using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The heroes, by owner uid.
	/// </summary>
	public class HeroDB : DBTable<long, HeroData>
	{
		public event Action<long> onDataUpdated;

		public override string TableName
		{
			get { return "hero"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long uid = 0;
			DatabaseTools.UpdateData(record, "uid", ref uid);
			return uid;
		}

		protected override void Decode(HeroData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, HeroData data)
		{
			// Creation is forwarded to the change handler so both raise the same event.
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, HeroData data)
		{
			if (onDataUpdated != null)
			{
				onDataUpdated(key);
			}
		}
	}
}
