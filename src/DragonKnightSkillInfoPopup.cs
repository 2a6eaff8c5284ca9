/*
 * Popup detailing one dragon knight skill: icon, name, state text, level-scaled benefits and, for
 * a locked skill, a red note with the level that unlocks it. OnShow keeps the passed skill and
 * ShowSkillDetail builds the display. ResetBenefits rebuilds _skillBenefits, which the benefit
 * content is initialized with. The locked-skill layout is scheduled 0.01 seconds after the benefit
 * content is set up.
 */
using System.Collections.Generic;
using I2.Loc;
using UI;
using UnityEngine;

public class DragonKnightSkillInfoPopup : Popup
{
    public class Parameter : Popup.PopupParameter
    {
        public DragonKnightSkillInfo skillInfo;
    }

    public UITexture skillTexture;
    public UILabel skillName;
    public UILabel skillStateText;
    public EquipmentBenefits benefitContent;
    public UILabel additionDescText;
    public UITable table;

    private DragonKnightSkillInfo _skillInfo;
    private Benefits _skillBenefits = new Benefits();

    public override void OnShow(UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);

        var param = orgParam as Parameter;
        // Without a Parameter of this type, the skill from the previous show is reused.
        if (param != null)
        {
            _skillInfo = param.skillInfo;
        }

        ShowSkillDetail();
    }

    public void OnCloseBtnPressed()
    {
        UIManager.inst.ClosePopup(ID);
    }

    private void ShowSkillDetail()
    {
        BuilderFactory.Instance.HandyBuild(skillTexture, _skillInfo.ImagePath, null, true, false);
        skillName.text = _skillInfo.Name;
        skillStateText.text = _skillInfo.CurrentStateDesc;

        // Benefits and the locked-skill note are handled only when a benefit content is assigned.
        if (benefitContent != null)
        {
            ResetBenefits();
            benefitContent.Init(_skillBenefits);

            Utils.ExecuteInSecs(0.01f, () => {
                if (_skillInfo.CurrentState == DragonKnightSkillInfo.SkillState.LOCKED)
                {
                    // The note's parent is switched on before the table is repositioned, so the
                    // layout includes it.
                    NGUITools.SetActive(additionDescText.transform.parent.gameObject, true);
                    table.repositionNow = true;
                    table.Reposition();
                    if(benefitContent.scrollView != null)
                    {
                        benefitContent.scrollView.ResetPosition();
                    }
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    // Parameter "0" of the localized text is the unlock level.
                    parameters.Add("0", _skillInfo.unlockLevel.ToString());
                    additionDescText.text = ScriptLocalization.GetWithPara("dragon_knight_skill_unlock_level_description", parameters, true);
                    additionDescText.color = Color.red;

                    if (_skillInfo.benefits != null)
                    {
                        // With benefits present, the table moves to x = 300 and keeps its y and z.
                        table.transform.localPosition = new Vector3(300, table.transform.localPosition.y, table.transform.localPosition.z);
                    }
                }
            });
        }
    }

    private void ResetBenefits()
    {         
        // Clearing first drops entries left from a previously shown skill.
        _skillBenefits.benefits.Clear();
        DB.DragonKnightData dkData = DB.DBManager.inst.DB_DragonKnight.GetDragonKnightData(0);
        if (_skillInfo != null && _skillInfo.benefits != null && dkData != null)
        {

            // Each benefit is multiplied by the lower of the stage's max level and the knight's
            // level: a value of 0.02 with stage max 10 and knight level 7 becomes 0.14.
            int maxLevel = Mathf.Min(_skillInfo.CurrentStageMaxLevel, dkData.Level);
            List<string> keys = new List<string>(_skillInfo.benefits.benefits.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                // Remove first, then add, as Add throws on a key that is already there.
                _skillBenefits.benefits.Remove(keys[i]);
                _skillBenefits.benefits.Add(keys[i], _skillInfo.benefits.benefits[keys[i]] * maxLevel);
            }
        }
    }
}
