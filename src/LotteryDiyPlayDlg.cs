/*
 * Runs a card-picking lottery screen. On show it takes card renderers from a pool, one per entry
 * of the payload's LotteryPrevItemDict, and draws the title, backdrop, free-reward badge and the
 * player's count of the spend item. Cards report touches, picks and tip requests back through
 * events. A pick stores the reward, plays the sound and collect animation, runs the bonus display
 * when bonus props were won, and opens a completion popup after a delay once the payload marks the
 * round finished. Spend-item database changes refresh that count and every card's props tip, and
 * OnHide stops effects, unhooks handlers and returns all cards to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using DB;

public class LotteryDiyPlayDlg : UI.Dialog
{
    /// <summary>
    /// Wait before the bonus animation starts; it is also added to the completion delay after a
    /// bonus win.
    /// </summary>
    private const float SPECIAL_ANIM_SHOW_DELAY_TIME = 0.1f;
    private const string SPECIAL_MARK_ANIMATION = "fx_SurpriseItem_ain";
    private const string SPECIAL_MARK_RESET_ANIMATION = "fx_SurpriseItem_reset";

    public UILabel            panelTitle;
    public GameObject         freeBadgeNode;
    public UITexture          panelBkgFrame;
    public UITexture          panelNpcTexture;
    public GameObject         itemTipsNode;
    public UILabel            itemName;
    public UILabel            itemDetail;
    public GameObject         specialPropsHitEffect;
    public Animation          specialPropsAnim;
    public GameObject         specialQuestionMarkNode;
    public UITexture          rewardPropsTexture;
    public UILabel            rewardPropsCountText;
    public UITexture          currentPropsTexture;
    public UILabel            currentPropsCountText;
    public UIScrollView       scrollView;
    public UITable            table;
    public GameObject         itemPrefab;
    public GameObject         itemRoot;

    /// <summary>
    /// The last pick's reward item, its amount and the bonus props won; ClearData zeroes all three.
    /// </summary>
    private int                                    _rewardItemId;
    private int                                    _rewardItemCount;
    private int                                    _rewardPropsCount;
    /// <summary>
    /// Cards keyed by their slot index from LotteryPrevItemDict.
    /// </summary>
    private Dictionary<int, LotteryDiyItemRendererEx>        _itemDict = new Dictionary<int, LotteryDiyItemRendererEx>();
    private GameObjectPool                         _itemPool  = new GameObjectPool();
    /// <summary>
    /// False while the bonus animation runs; card touches are ignored until it is true again, and
    /// each card gets the same value through SpecialShowFinished.
    /// </summary>
    private bool                                   _specialShowFinished = true;

    public override void OnShow(UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);
        // The pool must be set up before ShowLotteryContent draws cards from it.
        _itemPool.Initialize(itemPrefab, itemRoot);
        AddEventHandler();
        // Puts the bonus mark in its rest pose before ShowSpecial, which shows the question mark
        // unless a bonus count is set.
        ResetSpecialAnim();
        StopSpecialAnim();
        ShowMainContent();
        ShowSpecial();
        ShowProps();
        ShowLotteryContent();
    }

    public override void OnHide(UIControler.UIParameter orgParam)
    {
        base.OnHide(orgParam);
        ResetSpecialAnim();
        HideTips();
        RemoveEventHandler();
        // ClearData unhooks each card's events before returning it to the pool, so pooled cards no
        // longer call into this dialog.
        ClearData();
    }

    public void OnRewardHistoryBtnPressed()
    {
        UIManager.inst.OpenPopup("LotteryDiy/LotteryDiyHistoryPopup", null);
    }

    public void OnFreeRewardBtnPressed()
    {
        // 执行了这个方法, 说明免费奖项已经积攒了足够的点数可以领取了
        // 为了保证数据最新, 这时候先更新点数, 再进行程序处理
        LotteryDiyPayload.Instance.RequestServerData(delegate(bool ret, object data){
            if (ret){
                // The popup calls ShowMainContent after a claim, so the free badge is redrawn from
                // the refreshed data.
                UIManager.inst.OpenPopup("LotteryDiy/LotteryDiyFreeRewardPopup", new LotteryDiyFreeRewardPopup.Parameter(){freeClaimedHandler = ShowMainContent});
            }
        });
    }

    public void OnSpecialFramePressed()
    {
        // The toast stays for 4 seconds.
        UIManager.inst.toast.Show(Utils.XLAT("toast_event_lucky_draw_auto_start"), null, 4f, true);
    }

    private void ShowMainContent()
    {
        panelTitle.text = Utils.XLAT(LotteryDiyPayload.Instance.LotteryData.Title);
        BuilderFactory.Instance.HandyBuild(panelBkgFrame, "Texture/STATIC_TEXTURE/bg_diy_lottery", null, false, true);
        BuilderFactory.Instance.HandyBuild(panelNpcTexture, "Texture/STATIC_TEXTURE/tutorial_npc_04", null, false, true);
        NGUITools.SetActive(freeBadgeNode, LotteryDiyPayload.Instance.LotteryData.HasFreeReward);
    }

    private void ShowProps()
    {
        // Calls the change handler directly with the spend item, reusing its path to draw the
        // count and the card tips.
        OnItemDataChanged(LotteryDiyPayload.Instance.LotteryData.SpendItem);
        ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(LotteryDiyPayload.Instance.LotteryData.SpendItem);
        if (item != null)
        {
            BuilderFactory.Instance.HandyBuild(currentPropsTexture, item.ImagePath, null, true, false);
        }
    }

    private void OnItemDataChanged(int itemId)
    {
        if (itemId == LotteryDiyPayload.Instance.LotteryData.SpendItem)
        {
            ShowRemainProps();
            CheckEachLotteryCard();
        }
    }

    private void ShowRemainProps()
    {
        currentPropsCountText.text = Utils.FormatThousands(LotteryDiyPayload.Instance.LotteryData.SpendItemCount.ToString());
    }

    private void ShowLotteryContent()
    {
        // Clearing first stops a redraw from adding a key that _itemDict already holds.
        ClearData();
        CheckEachLotteryCard();
        Dictionary<int, LotteryDiyBaseData.RewardData> rewardDict = LotteryDiyPayload.Instance.LotteryData.LotteryPrevItemDict;
        if (rewardDict != null)
        {
            // Slots are read by key from 1 through Count, so cards are created in slot order; a
            // key missing from that range is skipped.
            for (int i = 1; i <= rewardDict.Count; i++)
            {
                if (rewardDict.ContainsKey(i))
                {
                    LotteryDiyItemRendererEx itemRenderer = CreateItemRenderer(rewardDict[i], LotteryDiyPayload.LotteryArea.RIGHT, i);
                    _itemDict.Add(i, itemRenderer);
                }
            }
        }
        Reposition();
    }

    private void OnItemTipsDisplay(LotteryDiyBaseData.RewardData rewardData, LotteryDiyPayload.LotteryArea lotteryArea, Vector3 itemPosition)
    {
        if (rewardData == null)
        {
            return;
        }

        // Stopping by name restarts the 3.5 second hide timer when another tip opens; this works
        // because the hide coroutine is also started by name.
        StopCoroutine("HideItemTips");
        UpdateItemTipsPosition(lotteryArea, itemPosition);

        ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(rewardData.itemId);
        if (item != null)
        {
            itemName.text = item.LocName;
            itemDetail.text = item.LocDescription;
            NGUITools.SetActive(itemTipsNode, true);
        }
        StartCoroutine("HideItemTips");
    }

    private void UpdateItemTipsPosition(LotteryDiyPayload.LotteryArea lotteryArea, Vector3 itemPosition)
    {
        // Fixed offset: an item at (100, -200) puts the tip at (-320, 300), with z unchanged.
        float   xOffset  = -420f;
        float   yOffset  = 500f;

        itemTipsNode.transform.localPosition = new Vector3(itemPosition.x + xOffset, itemPosition.y + yOffset, itemPosition.z);
    }

    private IEnumerator HideItemTips()
    {
        yield return new WaitForSeconds(3.5f);
        NGUITools.SetActive(itemTipsNode, false);
    }

    private void HideTips()
    {
        NGUITools.SetActive(itemTipsNode, false);
    }

    private void OnLotteryCardPicked(int rewardItemId, int rewardItemCount, int rewardPropsCount)
    {
        _rewardItemId    = rewardItemId;
        _rewardItemCount = rewardItemCount;
        _rewardPropsCount = rewardPropsCount;
        PlayPickedSound();
        ShowRewardReceivedEffect();
        ShowSpecial();
        CheckEachLotteryCard();
        // A positive bonus count selects the longer completion delay, which waits for the bonus
        // animation.
        CheckLotteryPickFinished(_rewardPropsCount > 0);
    }

    private void OnLotterCardTouched()
    {
        HideTips();
        // Touches during the bonus animation are ignored. Otherwise an all-zero pick skips the
        // collect animation, restores the question mark through ShowSpecial and runs the finished
        // check with no bonus.
        if (_specialShowFinished)
        {
            OnLotteryCardPicked(0, 0, 0);
        }
    }

    private void CheckEachLotteryCard()
    {
        // Every card gets the same threshold, so their props tips agree with the current
        // spend-item count.
        int needPropsCount = LotteryDiyPayload.Instance.NeedPropsCount2Play;
        if (_itemDict != null)
        {
            foreach (LotteryDiyItemRendererEx item in _itemDict.Values)
            {
                item.UpdatePropsTips(needPropsCount);
            }
        }
    }

    private void CheckLotteryPickFinished(bool isSpecialWin)
    {
        if (LotteryDiyPayload.Instance.LotteryData.IsPrevLotteryFinished)
        {
            if (isSpecialWin)
            {
                float delay = 0;
                if (specialPropsAnim != null)
                {
                    delay = specialPropsAnim.clip.length;
                }
                // Example: a 1.8 s clip is raised to 2.5 s, and adding 0.1 s gives 2.6 s, the same
                // as the no-bonus path; a 4 s clip gives 4.1 s.
                delay = delay < 2.5f ? 2.5f : delay;
                StartCoroutine(ConfirmFinished(SPECIAL_ANIM_SHOW_DELAY_TIME + delay));
            }
            else
            {
                StartCoroutine(ConfirmFinished(2.6f));
            }
        }
    }

    private IEnumerator ConfirmFinished(float delay)
    {
        yield return new WaitForSeconds(delay);

        string   title = Utils.XLAT("event_lucky_draw_completed_title");
        string   content = Utils.XLAT("event_lucky_draw_completed_description");
        string   confirm = Utils.XLAT("event_lucky_draw_try_again_button");

        UIManager.inst.OpenPopup("LotteryDiy/LotteryDiyConfirmPopup", new LotteryDiyConfirmPopup.Parameter()
        {
            title               = title,
            content             = content,
            buttonText          = confirm,
            onOkayButtonPressed = PickLottery,
            onCloseButtonPressed= PickLottery
        });
    }

    private void PickLottery()
    {
        // All popups close before the first lottery scene is shown, so none is left over it.
        UIManager.inst.CloseAllPopup(null);
        LotteryDiyPayload.Instance.ShowFirstLotteryScene();
    }

    private void PlayPickedSound()
    {
        // Stops any playing instance first, so quick picks don't stack the sound.
        AudioManager.Instance.StopAndPlaySound("sfx_city_casino_turn");
    }

    private void ShowSpecial()
    {
        if (_rewardPropsCount > 0)
        {
            // Started by name so that the else branch and later calls can stop it with
            // StopCoroutine by name.
            StartCoroutine("ShowSpecialPropsEffect");
        }
        else
        {
            StopCoroutine("ShowSpecialPropsEffect");
            ResetSpecialAnim();
            NGUITools.SetActive(specialQuestionMarkNode, true);
            NGUITools.SetActive(rewardPropsTexture.gameObject, false); 
            // The count label is hidden through its parent, which holds the label's frame as well.
            NGUITools.SetActive(rewardPropsCountText.transform.parent.gameObject, false);
        }
    }

    private void StopSpecialAnim()
    {
        if (specialPropsAnim != null)
        {
            specialPropsAnim.Stop();
        }
    }

    private void ResetSpecialAnim()
    {
        if (specialPropsAnim != null)
        {
            // Rewinds the mark clip to its first frame before the reset clip plays; if the mark
            // clip is absent, only the reset clip plays.
            if (specialPropsAnim[SPECIAL_MARK_ANIMATION] != null)
            {
                specialPropsAnim.Stop();
                specialPropsAnim[SPECIAL_MARK_ANIMATION].time = 0;
            }
            specialPropsAnim.Play(SPECIAL_MARK_RESET_ANIMATION);
        }
        // Particles are stopped even when there is no animation component.
        CasinoFunHelper.Instance.StopParticles(specialPropsHitEffect);
    }

    private IEnumerator ShowSpecialPropsEffect()
    {
        yield return new WaitForSeconds(SPECIAL_ANIM_SHOW_DELAY_TIME);
        // Cards are blocked as soon as the bonus display starts.
        NotifySpecialFinished(false);
        if (specialPropsAnim != null)
        {
            NGUITools.SetActive(specialQuestionMarkNode, true);
            specialPropsAnim.Play(SPECIAL_MARK_ANIMATION);
        }
        CasinoFunHelper.Instance.PlayParticles(specialPropsHitEffect);
        ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(LotteryDiyPayload.Instance.LotteryData.SpendItem);
        if (item != null)
        {
            BuilderFactory.Instance.HandyBuild(rewardPropsTexture, item.ImagePath, null, true, false);
            rewardPropsCountText.text = _rewardPropsCount.ToString();
            if (specialPropsAnim != null)
            {
                // Waits for the mark clip to end, then resets the pose and lets cards accept
                // touches again.
                yield return new WaitForSeconds(specialPropsAnim.clip.length);
                ResetSpecialAnim();
                NotifySpecialFinished(true);
            }
            // Swaps the question mark for the won props icon and count.
            NGUITools.SetActive(specialQuestionMarkNode, false);
            NGUITools.SetActive(rewardPropsTexture.gameObject, true);
            NGUITools.SetActive(rewardPropsCountText.transform.parent.gameObject, true);
        }
    }

    private void NotifySpecialFinished(bool specialShowFinished)
    {
        _specialShowFinished = specialShowFinished;
        if (_itemDict != null)
        {
            foreach (LotteryDiyItemRendererEx item in _itemDict.Values)
            {
                item.SpecialShowFinished = specialShowFinished;
            }
        }
    }

    private void ShowRewardReceivedEffect()
    {
        // Only a positive reward amount plays the collect animation.
        if (_rewardItemCount <= 0)
        {
            return;
        }
        // Clearing first means only this pick's reward is animated.
        RewardsCollectionAnimator.Instance.Clear();
        ItemStaticInfo item = ConfigManager.inst.DB_Items.GetItem(_rewardItemId);
        if (item != null)
        {
            ItemRewardInfo.Data reward = new ItemRewardInfo.Data();
            reward.icon  = item.ImagePath;
            reward.count = _rewardItemCount;
            RewardsCollectionAnimator.Instance.items.Add(reward);
        }
        RewardsCollectionAnimator.Instance.CollectItems(false);
    }

    private void ClearData()
    {
        foreach (KeyValuePair<int, LotteryDiyItemRendererEx> item in _itemDict)
        {
            item.Value.onLotteryCardTouched     -= OnLotterCardTouched;
            item.Value.onLotteryCardPicked      -= OnLotteryCardPicked;
            item.Value.onItemTipsDisplay        -= OnItemTipsDisplay;

            GameObject itemObj = item.Value.gameObject;
            itemObj.SetActive(false);
            _itemPool.Release(itemObj);
        }
        _itemDict.Clear();
        _itemPool.Clear();
        _rewardItemId            = 0;
        _rewardItemCount         = 0;
        _rewardPropsCount        = 0;
        _specialShowFinished     = true;
    }

    private void Reposition()
    {
        table.repositionNow = true;
        table.Reposition();
        scrollView.ResetPosition();
        scrollView.gameObject.SetActive(false);
        scrollView.gameObject.SetActive(true);
    }

    private LotteryDiyItemRendererEx CreateItemRenderer(LotteryDiyBaseData.RewardData rewardData, LotteryDiyPayload.LotteryArea lotteryArea,  int index = -1)
    {
        // The pool hands back an object placed under the table, so the table can lay it out.
        GameObject itemObj = _itemPool.AddChild(table.gameObject);
        itemObj.SetActive(true);
        LotteryDiyItemRendererEx itemRenderer = itemObj.GetComponent<LotteryDiyItemRendererEx>();
        // The slot index is passed on so the card knows its position.
        itemRenderer.SetData(rewardData, lotteryArea, index, false);
        itemRenderer.onLotteryCardTouched   += OnLotterCardTouched;
        itemRenderer.onLotteryCardPicked    += OnLotteryCardPicked;
        itemRenderer.onItemTipsDisplay      += OnItemTipsDisplay;
        return itemRenderer;
    }

    private void AddEventHandler()
    {
        // The only database subscription; RemoveEventHandler drops it on hide.
        DBManager.inst.DB_Item.onDataChanged  += OnItemDataChanged;
    }

    private void RemoveEventHandler()
    {
        DBManager.inst.DB_Item.onDataChanged  -= OnItemDataChanged;
    }
}
