/*
 * Draws one achievement row: name, a description with a target and an optional equipment color,
 * reward count, stars, progress and a claim button. While the achievement is unclaimed, the row
 * subscribes to the Oscillator's per-second event and redraws its progress on each tick. Once it
 * is claimed, the row unsubscribes and shows the finished state. Claiming queues the reward item
 * for RewardsCollectionAnimator and sends Achievement:collectReward; success plays the collect
 * animation.
 */
using DB;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementItemRenderer : MonoBehaviour
{
    public QuestIconRenderer icon;
    public UILabel achievementName;
    public UILabel desc;
    public UIButton claim;
    public UIProgressBar progressValue;
    public UILabel progressContent;
    public UILabel rewardCount;
    public GameObject finishGo;
    public GameObject rewards;
    public StarGroup stars;

    /// <summary>
    /// Id from the last SetData call. AchievementId is set to the same value only after UpdateUI
    /// has read the config for it.
    /// </summary>
    private int achievementid;

    public int AchievementId
    {
        get;
        private set;
    }

    public int GroupId
    {
        get;
        private set;
    }

    public void SetData(int id)
    {
        achievementid = id;
        UpdateUI();
    }

    private void UpdateUI()
    {
        AchievementInfo data = ConfigManager.inst.DB_Achievement.GetData(achievementid);
        AchievementMainInfo mainInfo = ConfigManager.inst.DB_AchievementMain.GetData(data.GroupID);

        AchievementId = achievementid;
        GroupId = data.GroupID;

        BasePresent present = Utils.GetBasePresentByID(achievementid);
        present.Refresh();
        string content = present.GetProgressContent();
        // The target is the text after the first slash, so "3/10" gives "10"; with no slash the
        // target stays empty.
        string[] parts = content.Split('/');
        string target = string.Empty;
        if (parts.Length > 1)
        {
            target = parts[1];
        }
        // A target of "1" is replaced by the config Value when Value is above 1, so "0/1" with
        // Value 5 shows 5.
        if (target == "1" && data.Value > 1)
        {
            target = data.Value.ToString();
        }

        icon.SetData(achievementid);
        achievementName.text = ScriptLocalization.Get(mainInfo.LocName, true);
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        parameters.Add("1", target);
        if (mainInfo.Category == "equip")
        {
            // For equip achievements, the text after the first '=' in Formula, for example "a=b",
            // becomes the key "equip_color_b". That key's localized text is passed as parameter
            // "2"; if Formula has no '=', no parameter "2" is added.
            int index = data.Formula.IndexOf('=');
            if (index > -1)
            {
                string colorType = data.Formula.Substring(index + 1, data.Formula.Length - index - 1);
                string key = "equip_color_" + colorType;
                colorType = ScriptLocalization.Get(key, true);
                parameters.Add("2", colorType);
            }
        }
        desc.text = ScriptLocalization.GetWithPara(mainInfo.LocDesc, parameters, true);
        rewardCount.text = data.ItemCount.ToString();

        AchievementData dataItem = DBManager.inst.DB_Achievements.Get(achievementid);
        if (!dataItem.IsClaim)
        {
            NGUITools.SetActive(rewards, true);
            NGUITools.SetActive(finishGo, false);
            RefreshProgress();
            // Removing before adding keeps a single subscription when SetData is called again on
            // the same row, instead of stacking Process handlers.
            RemoveEventHandler();
            AddEventHandler();
        }
        else
        {
            RemoveEventHandler();
            FinishHandler();
        }
    }

    public void OnClaimHandler()
    {
        // Stops progress refresh and hides the rewards at once, before the server reply arrives;
        // a refused claim brings them back.
        RemoveEventHandler();
        NGUITools.SetActive(rewards, false);
        RewardsCollectionAnimator.Instance.Clear();
        AchievementInfo data = ConfigManager.inst.DB_Achievement.GetData(achievementid);
        // An Item_ID of 0 queues nothing for the animator, but the request is still sent.
        if (data.Item_ID != 0)
        {
            int id = data.Item_ID;
            int count = data.ItemCount;
            var reward = ConfigManager.inst.DB_Items.GetItem(id);
            ItemRewardInfo.Data rewardData = new ItemRewardInfo.Data();
            rewardData.count = count;
            rewardData.icon = reward.ImagePath;
            RewardsCollectionAnimator.Instance.items.Add(rewardData);
        }
        RequestManager.inst.SendRequest("Achievement:collectReward", Utils.Hash(
            "city_id", PlayerData.inst.cityId,
            "achievement_id", achievementid), (bool success, object result) =>
            {
                if (success)
                {
                    AudioManager.Instance.PlaySound("sfx_claim", false);
                    RewardsCollectionAnimator.Instance.CollectItems(false);
                }
                else if (this != null)
                {
                    // A refused claim shows the row as it was before the tap.
                    UpdateUI();
                }
            }, true);
    }

    /// <summary>
    /// Deactivating the row drops its tick subscription, which comes back only when UpdateUI runs
    /// again.
    /// </summary>
    void OnDisable()
    {
        RemoveEventHandler();
    }

    public void Clear()
    {
        RemoveEventHandler();
    }

    private void AddEventHandler()
    {
        // Subscribes only once GameEngine reports ready; before that, the row shows a snapshot
        // that is not refreshed.
        if (GameEngine.IsReady())
        {
            Oscillator.Instance.secondEvent += Process;
        }
    }

    private void Process(int time)
    {
        RefreshProgress();
    }

    private void RemoveEventHandler()
    {
        // Checks IsAvailable instead of touching Instance, so unsubscribing works even when no
        // Oscillator is available.
        if (Oscillator.IsAvailable)
        {
            Oscillator.Instance.secondEvent -= Process;
        }
    }

    private void FinishHandler()
    {
        AchievementData data = DBManager.inst.DB_Achievements.Get(achievementid);
        stars.SetCount(data.MaxStarCount);
        NGUITools.SetActive(claim.gameObject, false);
        NGUITools.SetActive(rewards, false);
        NGUITools.SetActive(finishGo, true);
        BasePresent present = data.Present;
        if (present != null)
        {
            progressValue.value = present.GetProgressBarValue();
            progressContent.text = present.GetProgressContent();
        }
    }

    /// <summary>
    /// Runs on every tick while subscribed, and switches the row to the finished state as soon as
    /// the data reports it has been claimed.
    /// </summary>
    private void RefreshProgress()
    {
        AchievementData data = DBManager.inst.DB_Achievements.Get(achievementid);
        if (data.IsClaim)
        {
            RemoveEventHandler();
            FinishHandler();
            return;
        }
        AchievementInfo info = ConfigManager.inst.DB_Achievement.GetData(achievementid);
        stars.SetCount(data.CurrentStarCount);
        if (data != null)
        {
            rewardCount.text = info.ItemCount.ToString();
            BasePresent present = data.Present;
            if (present != null)
            {
                progressValue.value = present.GetProgressBarValue();
                progressContent.text = present.GetProgressContent();
                // The claim button is shown only while the present reports the achievement as
                // finished.
                NGUITools.SetActive(claim.gameObject, present.IsFinish);
            }
        }
    }
}
