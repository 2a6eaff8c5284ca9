using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The marches the client knows, by march id: the player's own and the third-party ones seen on
	/// the map.
	/// </summary>
	public class MarchDB : DBTable<long, MarchData>
	{
		public override string TableName
		{
			get { return "march"; }
		}

		protected override long GetKey(Hashtable record)
		{
			long key = 0;
			DatabaseTools.UpdateData(record, "march_id", ref key);
			return key;
		}

		protected override void Decode(MarchData data, Hashtable record)
		{
			data.Decode(record);
		}

		/// <summary>
		/// The player's own marches.
		/// </summary>
		public List<MarchData> marchOwner
		{
			get { return GetMarchListByUserId(PlayerData.inst.uid); }
		}

		public List<MarchData> GetMarchListByUserId(long uid)
		{
			List<MarchData> list = new List<MarchData>();
			foreach (MarchData data in datas.Values)
			{
				if (data.ownerUid == uid)
				{
					list.Add(data);
				}
			}
			return list;
		}

		public List<MarchData> GetAllDatas()
		{
			return new List<MarchData>(datas.Values);
		}

		/// <summary>
		/// Drops the other players' marches.
		/// </summary>
		public void ClearThirdPartMarch()
		{
			RemoveThirdParty(data => true);
		}

		/// <summary>
		/// Drops the other players' marches whose target lies in the block with that origin tile.
		/// </summary>
		public void ClearThirdPartMarch(int blockOriginX, int blockOriginY)
		{
			RemoveThirdParty(data => BlockData.CalculateBlockOrigin(data.targetLocation).X == blockOriginX
				&& BlockData.CalculateBlockOrigin(data.targetLocation).Y == blockOriginY);
		}

		private void RemoveThirdParty(Predicate<MarchData> match)
		{
			long uid = PlayerData.inst.uid;
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, MarchData> item in datas)
			{
				if (item.Value.ownerUid != uid && match(item.Value))
				{
					gone.Add(item.Key);
				}
			}
			foreach (long key in gone)
			{
				datas.Remove(key);
			}
		}
	}
}
