using System.Collections;

namespace DB
{
	/// <summary>
	/// An achievement of the player as the server tells it: its id, the count reached so far and
	/// whether its reward was claimed. Its group and stars come from the config.
	/// </summary>
	public class AchievementData
	{
		public int AchievementId;
		public long Value;
		public bool IsClaim;

		public bool IsFinish
		{
			get { return Value >= Info.Value; }
		}

		public int GroupId
		{
			get { return Info.GroupID; }
		}

		/// <summary>
		/// The stars earned in the group: the achievements before this one, and this one once claimed.
		/// </summary>
		public int CurrentStarCount
		{
			get { return IsClaim ? Info.Star : Info.Star - 1; }
		}

		public int MaxStarCount
		{
			get { return ConfigManager.inst.DB_AchievementMain.GetData(GroupId).MaxStar; }
		}

		/// <summary>
		/// Its progress as it stands now.
		/// </summary>
		public BasePresent Present
		{
			get
			{
				BasePresent present = Utils.GetBasePresentByID(AchievementId);
				present.Refresh();
				return present;
			}
		}

		AchievementInfo Info
		{
			get { return ConfigManager.inst.DB_Achievement.GetData(AchievementId); }
		}

		public void Decode(Hashtable record)
		{
			DatabaseTools.UpdateData(record, "achievement_id", ref AchievementId);
			DatabaseTools.UpdateData(record, "value", ref Value);
			DatabaseTools.UpdateData(record, "claimed", ref IsClaim);
		}
	}
}
