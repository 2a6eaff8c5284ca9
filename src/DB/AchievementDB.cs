using System;
using System.Collections;
using System.Collections.Generic;

namespace DB
{
	/// <summary>
	/// The player's achievements, by achievement id. A group's achievements come one after another:
	/// the newest of a group is the one it is at.
	/// </summary>
	public class AchievementDB : DBTable<int, AchievementData>
	{
		public event Action<long> onDataCreated;
		public event Action<long> onDataChanged;
		public event Action<long> onDataRemove;

		public override string TableName
		{
			get { return "achievement"; }
		}

		protected override int GetKey(Hashtable record)
		{
			int id = 0;
			DatabaseTools.UpdateData(record, "achievement_id", ref id);
			return id;
		}

		protected override void Decode(AchievementData data, Hashtable record)
		{
			data.Decode(record);
		}

		protected override void OnCreated(int key, AchievementData data)
		{
			Raise(onDataCreated, key);
		}

		protected override void OnUpdated(int key, AchievementData data)
		{
			Raise(onDataChanged, key);
		}

		protected override void OnRemoved(int key, AchievementData data)
		{
			Raise(onDataRemove, key);
		}

		static void Raise(Action<long> handler, long key)
		{
			if (handler != null)
			{
				handler(key);
			}
		}

		/// <summary>
		/// How many achievements are reached with their reward not taken.
		/// </summary>
		public int GetCompleteCount()
		{
			int count = 0;
			foreach (AchievementData data in datas.Values)
			{
				if (data.IsFinish && !data.IsClaim)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The newest achievement (highest id) of each group, by group.
		/// </summary>
		public List<AchievementData> GetTotalDatas()
		{
			Dictionary<int, AchievementData> newest = new Dictionary<int, AchievementData>();
			foreach (AchievementData data in datas.Values)
			{
				AchievementData held;
				if (!newest.TryGetValue(data.GroupId, out held) || held.AchievementId < data.AchievementId)
				{
					newest[data.GroupId] = data;
				}
			}
			List<AchievementData> totals = new List<AchievementData>(newest.Values);
			totals.Sort((a, b) => a.GroupId.CompareTo(b.GroupId));
			return totals;
		}
	}
}
