using System;
using System.Collections;

namespace DB
{
	/// <summary>
	/// The dragon knights, by owner uid.
	/// </summary>
	public class DragonKnightDB : DBTable<long, DragonKnightData>
	{
		public event Action<DragonKnightData> onDataChanged;

		public override string TableName
		{
			get { return "dragon_knight"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long uid = 0;
			DatabaseTools.UpdateData(record, "uid", ref uid);
			return uid;
		}

		protected override void Decode(DragonKnightData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(long key, DragonKnightData data)
		{
			OnUpdated(key, data);
		}

		protected override void OnUpdated(long key, DragonKnightData data)
		{
			if (onDataChanged != null)
			{
				onDataChanged(data);
			}
		}

		/// <summary>
		/// The knight of that player; 0 stands for the player.
		/// </summary>
		public DragonKnightData GetDragonKnightData(long uid)
		{
			return Get(uid == 0 ? PlayerData.inst.uid : uid);
		}
	}
}
