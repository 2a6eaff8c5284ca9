using System;
using DB;
using UnityEngine;

/// <summary>
/// The progress of an achievement: the count the server told against the value of its config.
/// </summary>
public class BasePresent
{
	readonly int achievementId;
	long current;
	long target;

	public BasePresent(int achievementId)
	{
		this.achievementId = achievementId;
	}

	public bool IsFinish
	{
		get { return current >= target; }
	}

	/// <summary>
	/// Reads the count and the target again.
	/// </summary>
	public void Refresh()
	{
		AchievementData data = DBManager.inst.DB_Achievements.Get(achievementId);
		AchievementInfo info = ConfigManager.inst.DB_Achievement.GetData(achievementId);
		current = data == null ? 0 : data.Value;
		target = info == null ? 0 : info.Value;
	}

	/// <summary>
	/// "count/target", the count shown no higher than the target.
	/// </summary>
	public string GetProgressContent()
	{
		return Math.Min(current, target) + "/" + target;
	}

	public float GetProgressBarValue()
	{
		return target > 0 ? Mathf.Clamp01((float)current / target) : 1f;
	}
}
