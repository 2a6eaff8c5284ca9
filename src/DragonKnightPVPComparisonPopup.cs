/*
 * Opens the side-by-side PVP comparison of two dragon knights. OnOpen gathers every benefit short
 * id present on either knight, drops the excluded ones, and gives this same key set to both
 * panels. The source panel compares source against target and the target panel the reverse, so
 * both list the same rows.
 */
using UnityEngine;
using System.Collections.Generic;
using DB;
using UI;

public class DragonKnightPVPComparisonPopup : Popup
{
    public class Parameter : Popup.PopupParameter
    {
        public UserData source;
        public DragonKnightData sourceDK;
        public int sourceTalent1;
        public int sourceTalent2;
        public int sourceTalent3;
        public UserData target;
        public DragonKnightData targetDK;
        public int targetTalent1;
        public int targetTalent2;
        public int targetTalent3;
    }

    public DragonKnightPVPComparisonPanel m_SourcePanel;
    public DragonKnightPVPComparisonPanel m_TargetPanel;

    private Parameter m_Parameter;
    private static Dictionary<string, int> bft;
    
    /// <summary>
    /// Returns false for dk85, dk86 and dk87, keeping them out of the comparison; every other key
    /// passes.
    /// </summary>
    private static bool BenefitFilter(string shortId)
    {
        switch(shortId)
        {
            case "dk85":
            case "dk86":
            case "dk87":
                return false;
            default:
                return true;
        }
    }

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        m_Parameter = orgParam as Parameter;
        // Without a Parameter of this type the panels stay unfilled.
        if (m_Parameter != null)
        {
            // Keys map to themselves, so the dictionary works as a set; indexer assignment lets a
            // key found on both knights be written twice without an exception.
            Dictionary<string, string> bft = new Dictionary<string, string>();
            var sourceBenefits = m_Parameter.sourceDK.Benefits;
            var targetBenefits = m_Parameter.targetDK.Benefits;
            foreach (KeyValuePair<string, float> pair in sourceBenefits)
            {
                if(BenefitFilter(pair.Key))
                {
                    bft[pair.Key] = pair.Key;
                }
            }
            foreach (KeyValuePair<string, float> pair in targetBenefits)
            {
                if (BenefitFilter(pair.Key))
                {
                    bft[pair.Key] = pair.Key;
                }
            }
            m_SourcePanel.SetData(m_Parameter.source, m_Parameter.sourceDK, m_Parameter.targetDK, bft, m_Parameter.sourceTalent1, m_Parameter.sourceTalent2, m_Parameter.sourceTalent3);
            m_TargetPanel.SetData(m_Parameter.target, m_Parameter.targetDK, m_Parameter.sourceDK, bft, m_Parameter.targetTalent1, m_Parameter.targetTalent2, m_Parameter.targetTalent3);
        }
    }

    public void OnClosePressed()
    {
        UIManager.inst.ClosePopup(ID);
    }
}
