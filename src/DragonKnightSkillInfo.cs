using UnityEngine;

/// <summary>
/// A passive skill of the knight: its stage, the knight level that unlocks it, the level up to
/// which its benefits grow (the stage's max level) and its benefit per level (up to two).
/// </summary>
public class DragonKnightSkillInfo
{
	public enum SkillState
	{
		LOCKED,
		UNLOCKED
	}

	public int internalId;

	[Config(Name = "stage")]
	public int stage;

	[Config(Name = "name")]
	public string name;

	[Config(Name = "image_path")]
	public string ImagePath;

	[Config(Name = "unlock_level")]
	public int unlockLevel;

	[Config(Name = "stage_max_level")]
	public int CurrentStageMaxLevel;

	[Config(Name = "benefit_id_1")]
	public string benefitId1;

	[Config(Name = "benefit_value_1")]
	public float benefitValue1;

	[Config(Name = "benefit_id_2")]
	public string benefitId2;

	[Config(Name = "benefit_value_2")]
	public float benefitValue2;

	public string Name
	{
		get { return Utils.XLAT(name); }
	}

	/// <summary>
	/// The benefits per level, by property id; null when the skill has none.
	/// </summary>
	public Benefits benefits
	{
		get
		{
			if (string.IsNullOrEmpty(benefitId1))
			{
				return null;
			}
			Benefits result = new Benefits();
			result.benefits[benefitId1] = benefitValue1;
			if (!string.IsNullOrEmpty(benefitId2))
			{
				result.benefits[benefitId2] = benefitValue2;
			}
			return result;
		}
	}

	/// <summary>
	/// Locked until the player's knight reaches the unlock level.
	/// </summary>
	public SkillState CurrentState
	{
		get { return DragonKnightUtils.GetLevel() >= unlockLevel ? SkillState.UNLOCKED : SkillState.LOCKED; }
	}

	/// <summary>
	/// "Locked", or the level the skill has reached out of the stage's max level.
	/// </summary>
	public string CurrentStateDesc
	{
		get
		{
			if (CurrentState == SkillState.LOCKED)
			{
				return Utils.XLAT("dragon_knight_skill_locked");
			}
			return string.Format(Utils.XLAT("dragon_knight_skill_level_num"), Mathf.Min(DragonKnightUtils.GetLevel(), CurrentStageMaxLevel), CurrentStageMaxLevel);
		}
	}
}
