using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's achievements, by achievement id.
	/// </summary>
	public class AchievementDB : DBTable<int, AchievementData>
	{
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
	}
}
