using UnityEngine;

/// <summary>
/// The icon of an achievement: its group's.
/// </summary>
public class QuestIconRenderer : MonoBehaviour
{
	public UITexture texture;

	public void SetData(int achievementId)
	{
		AchievementInfo info = ConfigManager.inst.DB_Achievement.GetData(achievementId);
		BuilderFactory.Instance.HandyBuild(texture, ConfigManager.inst.DB_AchievementMain.GetData(info.GroupID).Icon);
	}
}
