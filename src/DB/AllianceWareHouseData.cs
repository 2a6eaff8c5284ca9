using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// An alliance warehouse on the map: built, being built or frozen, with what each player
	/// stored in it.
	/// </summary>
	public class AllianceWareHouseData : AllianceBuildingData
	{
		public enum State
		{
			Building = 0,
			Complete = 1,
			Freeze = 2
		}

		public State CurrentState;

		/// <summary>
		/// The stored resources, by player uid.
		/// </summary>
		public Dictionary<long, AllianceWarehouseResourceData> Resource = new Dictionary<long, AllianceWarehouseResourceData>();

		public long WarehouseId
		{
			get { return Id; }
		}

		/// <summary>
		/// What the player stored; an empty store when the player stored nothing.
		/// </summary>
		public AllianceWarehouseResourceData getResourceDataByUserId(long uid)
		{
			AllianceWarehouseResourceData data;
			if (!Resource.TryGetValue(uid, out data))
			{
				data = new AllianceWarehouseResourceData();
				data.uid = uid;
			}
			return data;
		}

		public override void Decode(Hashtable record)
		{
			base.Decode(record);
			int state = (int)CurrentState;
			DatabaseTools.UpdateData(record, "state", ref state);
			CurrentState = (State)state;
			Hashtable resources = record["resources"] as Hashtable;
			if (resources != null)
			{
				Resource.Clear();
				foreach (DictionaryEntry entry in resources)
				{
					long uid;
					Hashtable amounts = entry.Value as Hashtable;
					if (long.TryParse(entry.Key.ToString(), out uid) && amounts != null)
					{
						AllianceWarehouseResourceData data = new AllianceWarehouseResourceData();
						data.uid = uid;
						data.Decode(amounts);
						Resource[uid] = data;
					}
				}
			}
		}
	}
}
