/*
 * Shows the outcome of a dragon knight PVP fight and lets the player open a comparison with the
 * opponent. OnOpen plays the win or lose sound and sets the banner. It fills the left panel for
 * the source and the right for the target, so exactly one side reads as the winner. OnCompare asks
 * the server for the opponent's talent counts and, on success, opens the comparison popup with the
 * player's own counts read from local talent data. OnCompare relies on the parameter stored by
 * OnOpen.
 */
using UnityEngine;
using System.Collections;
using UI;
using DB;

public class DragonKnightPVPResultPopup : Popup
{
    public class Parameter : Popup.PopupParameter
    {
        public DB.UserData source;
        public DB.DragonKnightData sourceDK;
        public int sourceDamage;
        public int sourceHeal;
        public DB.UserData target;
        public DB.DragonKnightData targetDK;
        public int targetDamage;
        public int targetHeal;
        public bool win;
        public int totalRounds;
    }
    /// <summary>
    /// Banner textures for the two outcomes, picked by the win flag.
    /// </summary>
    public const string WIN_IMAGE = "Texture/DragonKnight/DungeonTexture/dragon_knight_pvp_result_win";
    public const string LOSE_IMAGE = "Texture/DragonKnight/DungeonTexture/dragon_knight_pvp_result_lose";

    public DragonKnightPVPResultPanel m_LeftPanel;
    public DragonKnightPVPResultPanel m_RightPanel;
    public UITexture m_Result;
    public UILabel m_TotalRound;

    private Parameter m_Parameter;

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        m_Parameter = orgParam as Parameter;
        if (m_Parameter != null)
        {
            if(m_Parameter.win)
            {
                AudioManager.Instance.StopAndPlaySound("sfx_dragon_knight_pvp_win");
            }
            else
            {
                AudioManager.Instance.StopAndPlaySound("sfx_dragon_knight_pvp_lose");
            }
            var imageUrl = m_Parameter.win ? WIN_IMAGE : LOSE_IMAGE;
            BuilderFactory.Instance.HandyBuild(m_Result, imageUrl);
            m_LeftPanel.SetData(m_Parameter.source, m_Parameter.sourceDK, m_Parameter.sourceDamage, m_Parameter.sourceHeal, m_Parameter.win);
            // The target's panel receives the negated flag, so it shows the opposite result.
            m_RightPanel.SetData(m_Parameter.target, m_Parameter.targetDK, m_Parameter.targetDamage, m_Parameter.targetHeal, !m_Parameter.win);
            m_TotalRound.text = string.Format(Utils.XLAT("dragon_knight_pvp_round_num"), m_Parameter.totalRounds);
        }
    }

    public void OnCompare()
    {
        Hashtable postData = new Hashtable();
        postData["opp_uid"] = m_Parameter.target.uid;
        MessageHub.inst.GetPortByAction("dragonknight:getPvpCompareInfo").SendRequest(postData, delegate (bool ret, object orgData)
        {
            // On a failed request nothing opens.
            if(ret)
            {
                var parameter = new DragonKnightPVPComparisonPopup.Parameter();
                parameter.source = m_Parameter.source;
                parameter.sourceDK = m_Parameter.sourceDK;
                // The player's own counts come from the local talent tree data, for trees 1, 2 and
                // 3.
                parameter.sourceTalent1 = DBManager.inst.DB_DragonKnightTalent.GetTalentTreeTalentCount(1);
                parameter.sourceTalent2 = DBManager.inst.DB_DragonKnightTalent.GetTalentTreeTalentCount(2);
                parameter.sourceTalent3 = DBManager.inst.DB_DragonKnightTalent.GetTalentTreeTalentCount(3);
                parameter.target = m_Parameter.target;
                parameter.targetDK = m_Parameter.targetDK;
                var data = (orgData as Hashtable);
                // If the reply has no talent table, the target counts keep their default of 0.
                if(data != null && data.ContainsKey("talent"))
                {
                    var talent = (data["talent"] as Hashtable);
                    if(talent != null)
                    {
                        // Reply keys "1" to "3" fill the opponent's per-tree counts.
                        DB.DatabaseTools.UpdateData(talent, "1", ref parameter.targetTalent1);
                        DB.DatabaseTools.UpdateData(talent, "2", ref parameter.targetTalent2);
                        DB.DatabaseTools.UpdateData(talent, "3", ref parameter.targetTalent3);
                    }
                }
                UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPComparisonPopup", parameter);
            }
        });
    }

    public void OnOkay()
    {
        UIManager.inst.ClosePopup(ID);
    }
}
