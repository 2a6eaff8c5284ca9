/*
 * Shows the details of the current round of a time-limited round activity, passed in through
 * Parameter. OnShow reads the round's sub config, the main activity config and the step reward for
 * the stronghold level. It then fills the header and tab labels and shows whichever of the three
 * tab panels matches the active toggle. While the dialog is shown, a new round or the end of the
 * activity sends the player back to the previous dialog, and hiding the dialog unsubscribes.
 */
using I2.Loc;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class ActivityDetailDlg : Dialog
{
    public class Parameter : DialogParameter
    {
        public RoundActivityData data;
    }

    public GameObject tab1;
    public GameObject tab2;
    public GameObject tab3;

    public ActivityStepReward stepReward;
    public ActivityStepRequire stepRequire;
    public ActivityStageRank stageRank;
    public ActivityTotalRank totalRank;

    public UILabel titalLabel;
    public UILabel subTitleLabel;
    public List<UILabel> tabLabels;
    private ActivityMainInfo mainInfo;
    private ActivityRewardInfo rewardInfo;
    private RoundActivityData data;

    public override void OnShow(UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);
        // A parameter of any other type leaves param null, and the next line then throws.
        Parameter param = orgParam as Parameter;
        data = param.data;
        ActivityMainSubInfo subInfo = ConfigManager.inst.DB_ActivityMainSub.GetData(data.CurrentRound.ActivitySubConfigID);
        mainInfo = ConfigManager.inst.DB_ActivityMain.GetData(subInfo.ActivityMainID);
        rewardInfo = ConfigManager.inst.DB_ActivityReward.GetCurrentStepReward(data.CurrentRound.ActivitySubConfigID, data.StrongholdLevel);
        UpdateUI();
        AddEventHandler();
    }

    private void AddEventHandler()
    {
        ActivityManager.Intance.OnTimeLimitActivityStartNewRound += StartNewRound;
        ActivityManager.Intance.OnTimeLimitActivityFinish += OnFinish;
    }

    void OnFinish()
    {
        UIManager.inst.BackToPreDlg(null, null);
    }

    void StartNewRound()
    {
        UIManager.inst.BackToPreDlg(null, null);
    }

    private void RemoveEventHandler()
    {
        ActivityManager.Intance.OnTimeLimitActivityStartNewRound -= StartNewRound;
        ActivityManager.Intance.OnTimeLimitActivityFinish -= OnFinish;
    }

    public override void OnHide(UIControler.UIParameter orgParam)
    {
        base.OnHide(orgParam);
        RemoveEventHandler();
    }

    private void UpdateUI()
    {
        ConfigLables();
        SwitchType();
    }

    void ConfigLables()
    {
        titalLabel.text = Utils.XLAT("event_center_name");
        Dictionary<string, string> paras = new Dictionary<string, string>();
        // For example, round 2 of 5 gives "2/5" as parameter "1".
        paras.Add("1", data.CurrentRound.index.ToString() + "/" + data.TotalRounds.ToString());
        ActivityMainSubInfo subInfo = ConfigManager.inst.DB_ActivityMainSub.GetData(data.CurrentRound.ActivitySubConfigID);
        subTitleLabel.text = ScriptLocalization.GetWithPara("event_stage_num", paras, true);
        subTitleLabel.text += " " + ScriptLocalization.Get(subInfo.LocName, true);


        // tabLabels is used in pairs: entries 0 and 1 get the same points text, 2 and 3 the stage
        // rank, and 4 and 5 the overall rank. The list therefore needs at least six entries.
        UILabel tabLable = tabLabels[0];
        string tabContent = Utils.XLAT("event_my_points") + " " + data.CurrentRoundScore;
        tabLabels[1].text = tabContent;
        tabLable.text = tabContent;

        tabLable = tabLabels[2];
        // A rank of 0 or below is shown as "~"; the overall rank below follows the same rule.
        tabContent = Utils.XLAT("event_stage_rankings_name") + " " + (data.CurrentRoundRank > 0 ? data.CurrentRoundRank.ToString() : "~");
        tabLabels[3].text = tabContent;
        tabLable.text = tabContent;

        tabLable = tabLabels[4];
        tabContent = Utils.XLAT("event_overall_ranking_name") + " " + (data.ActivityRank > 0 ? data.ActivityRank.ToString() : "~");
        tabLabels[5].text = tabContent;
        tabLable.text = tabContent;
    }

    /// <summary>
    /// Both history buttons open the same popup with the same data and differ only in isStepRank.
    /// </summary>
    public void OnViewRankHistoryBtClick()
    {
        TimeLimitActivityRankPopup.Parameter param = new TimeLimitActivityRankPopup.Parameter();
        param.isStepRank = true;
        param.data = data;
        UIManager.inst.OpenPopup("Activity/ActivityRankPopup", param);
    }

    public void OnTotalRankHistoryBtClick()
    {
        TimeLimitActivityRankPopup.Parameter param = new TimeLimitActivityRankPopup.Parameter();
        param.isStepRank = false;
        param.data = data;
        UIManager.inst.OpenPopup("Activity/ActivityRankPopup", param);
    }

    /// <summary>
    /// Hides all three panels first, so exactly one is visible when the active toggle is named
    /// Tab_0, Tab_1 or Tab_2. With no active toggle in group 5, or any other name, all three stay
    /// hidden.
    /// </summary>
    public void SwitchType()
    {
        tab1.SetActive(false);
        tab2.SetActive(false);
        tab3.SetActive(false);
        UIToggle active = UIToggle.GetActiveToggle(5);
        if (active != null)
        {
            switch (active.name)
            {
                case "Tab_0":
                    tab1.SetActive(true);
                    stepReward.UpdateUI(data);
                    stepRequire.UpdatUI(mainInfo.internalId);
                    break;
                case "Tab_1":
                    tab2.SetActive(true);
                    stageRank.UpdateUI(data);
                    break;
                case "Tab_2":
                    tab3.SetActive(true);
                    totalRank.UpdateUI(data);
                    break;
            }
        }
    }
}
