/*
 * One skill tile: SetData stores the skill and redraws its state text and icon, greying the tile
 * while the skill is locked. Clicking opens the skill info popup for the stored skill.
 */
using UI;
using UnityEngine;

public class DragonKnightSkillItemRenderer : MonoBehaviour
{
    public GameObject skillItemNode;
    public UITexture skillTexture;
    public UILabel skillStateText;

    private DragonKnightSkillInfo _skillInfo;

    public void SetData(DragonKnightSkillInfo skillInfo)
    {
        _skillInfo = skillInfo;

        UpdateUI();
    }

    public void OnSkillItemClicked()
    {
        UIManager.inst.OpenPopup("DragonKnight/DragonKnightSkillInfoPopup", new DragonKnightSkillInfoPopup.Parameter() { skillInfo = _skillInfo });
    }

    private void UpdateUI()
    {
        // With no skill set, the tile keeps whatever it last showed.
        if(_skillInfo == null)
        {
            return;
        }
        skillStateText.text = _skillInfo.CurrentStateDesc;

        BuilderFactory.Instance.HandyBuild(skillTexture, _skillInfo.ImagePath, null, true, false);

        // Locked skills turn the whole node grey, and any other state restores normal colours, so
        // a tile redrawn after unlocking does not stay grey.
        if (_skillInfo.CurrentState == DragonKnightSkillInfo.SkillState.LOCKED)
        {
            GreyUtility.Grey(skillItemNode);
        }
        else
        {
            GreyUtility.Normal(skillItemNode);
        }
    }
}
