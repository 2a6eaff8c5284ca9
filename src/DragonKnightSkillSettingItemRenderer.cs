using UnityEngine;

/// <summary>
/// A talent skill in the list of the knight's skills, the parent of its drag item.
/// </summary>
public class DragonKnightSkillSettingItemRenderer : MonoBehaviour
{
	public DragonKnightTalentInfo TalentInfo { get; set; }
}
