using UnityEngine;

/// <summary>
/// The HUD panel shown while the player picks the target of a spell on the world map. It holds
/// the one spell being cast, a temple spell or a king skill; the other kind is null.
/// </summary>
public class SingleCastSpellDialog : MonoBehaviour
{
	private TempleSkillInfo m_TempleSkill;
	private KingSkillInfo m_KingSkill;

	public void SetData(TempleSkillInfo skillInfo)
	{
		m_TempleSkill = skillInfo;
		m_KingSkill = null;
	}

	public void SetData(KingSkillInfo skillInfo)
	{
		m_KingSkill = skillInfo;
		m_TempleSkill = null;
	}

	public TempleSkillInfo GetTempleSkill()
	{
		return m_TempleSkill;
	}

	public KingSkillInfo GetKingSkill()
	{
		return m_KingSkill;
	}
}
