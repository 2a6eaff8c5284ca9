using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A talent skill cast in a small round: it costs the caster its mana; a skill on oneself heals
/// each target by its value, any other hurts each target by its value plus the caster's magic
/// damage.
/// </summary>
public class SmallRoundSpell
{
	DragonKnightTalentInfo m_Talent;

	public static SmallRoundSpell Create(int skillId)
	{
		SmallRoundSpell spell = new SmallRoundSpell();
		spell.m_Talent = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(skillId);
		return spell;
	}

	/// <summary>
	/// No result for an unknown skill.
	/// </summary>
	public List<RoundResult> Spell(RoundPlayer trigger, List<RoundPlayer> targets)
	{
		List<RoundResult> results = new List<RoundResult>();
		if (m_Talent == null)
		{
			return results;
		}
		trigger.Mana = Mathf.Max(0, trigger.Mana - m_Talent.manaCost);
		foreach (RoundPlayer target in targets)
		{
			RoundResult result = new RoundResult();
			result.Target = target;
			if (m_Talent.IsMyself())
			{
				result.Type = RoundResult.ResultType.Enhance;
				result.Value = m_Talent.value;
			}
			else
			{
				result.Type = RoundResult.ResultType.SpellDamage;
				result.Value = -(m_Talent.value + trigger.MagicDamge);
			}
			target.SetHurt(result.Value);
			results.Add(result);
		}
		return results;
	}
}
