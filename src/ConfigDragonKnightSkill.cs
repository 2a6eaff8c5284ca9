using System.Collections.Generic;

/// <summary>
/// The knight's passive skills, grouped by stage.
/// </summary>
public class ConfigDragonKnightSkill : ConfigTable<DragonKnightSkillInfo>
{
	/// <summary>
	/// The skills of each stage, the stages in ascending order.
	/// </summary>
	public Dictionary<int, List<DragonKnightSkillInfo>> GetDragonKnightAllStageInfo()
	{
		List<DragonKnightSkillInfo> skills = new List<DragonKnightSkillInfo>(byInternalId.Values);
		skills.Sort((a, b) => a.stage != b.stage ? a.stage.CompareTo(b.stage) : a.internalId.CompareTo(b.internalId));
		Dictionary<int, List<DragonKnightSkillInfo>> stages = new Dictionary<int, List<DragonKnightSkillInfo>>();
		foreach (DragonKnightSkillInfo skill in skills)
		{
			if (!stages.ContainsKey(skill.stage))
			{
				stages.Add(skill.stage, new List<DragonKnightSkillInfo>());
			}
			stages[skill.stage].Add(skill);
		}
		return stages;
	}

	/// <summary>
	/// Whether every skill of the stage is still locked.
	/// </summary>
	public bool IsStageSkillsLocked(int stage)
	{
		foreach (DragonKnightSkillInfo skill in byInternalId.Values)
		{
			if (skill.stage == stage && skill.CurrentState != DragonKnightSkillInfo.SkillState.LOCKED)
			{
				return false;
			}
		}
		return true;
	}
}
