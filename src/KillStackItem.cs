using System;
using UnityEngine;

/// <summary>
/// A skill waiting in the battle HUD's kill stack: its icon shows for Duration seconds, then it
/// leaves the stack and OnDestroy runs (the skill lands).
/// </summary>
public class KillStackItem : MonoBehaviour
{
	public UITexture Icon;
	public float Duration = 0.5f;
	public Action OnDestroy;

	float m_Left;

	public void SetData(int talentSkillId)
	{
		DragonKnightTalentInfo info = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(talentSkillId);
		if (info != null)
		{
			BuilderFactory.Instance.HandyBuild(Icon, info.imagePath);
		}
		m_Left = Duration;
	}

	void Update()
	{
		m_Left -= Time.deltaTime;
		if (m_Left <= 0f && OnDestroy != null)
		{
			Action leave = OnDestroy;
			OnDestroy = null;
			Destroy(gameObject);
			leave();
		}
	}
}
