using System.Collections;

namespace DB
{
	/// <summary>
	/// The player's state of an achievement: whether it is reached and whether its reward is taken.
	/// </summary>
	public class AchievementData
	{
		public int AchievementId;
		public bool IsFinish;
		public bool IsClaim;

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "achievement_id", ref AchievementId);
			DatabaseTools.UpdateData(record, "finished", ref IsFinish);
			DatabaseTools.UpdateData(record, "claimed", ref IsClaim);
		}
	}
}
