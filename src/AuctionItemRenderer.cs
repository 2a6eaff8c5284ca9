/*
 * Drives one auction lot's row in the hall: it draws the lot's icon, frame and title, keeps the
 * price, fee, count and countdown labels current, checks the typed bid and sends it to the server.
 * SetData stores the lot, works out its type and minimum bid, and subscribes to the once-a-second
 * tick and to AuctionHelper's data-updated event. It then draws the fixed parts before the
 * changing ones. Each tick redraws the changing labels, and each refreshing decode swaps in the
 * lot with the same index and resets the bid input. ClearData removes both subscriptions; without
 * it the shared helper keeps calling this row.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using DB;
using UI;
using I2.Loc;

public class AuctionItemRenderer : MonoBehaviour
{
    /// <summary>
    /// Raised after a bid succeeds, once the helper has already decoded the response.
    /// </summary>
    public Action onAuctionBiddingSuccessed = null;
    public Action<AuctionItemInfo> onAuctionItemPressed = null;
    /// <summary>
    /// Raised from UpdateUI whenever the countdown is below zero. Because UpdateUI runs on every
    /// tick, this fires once per second until ClearData.
    /// </summary>
    public Action onAuctionBiddingFinished = null;

    public UILabel curItemTitle = null;
    public UILabel curPriceText = null;
    public UILabel curLeftTimeText = null;
    public UILabel curMinAddAmount = null;
    public UILabel curItemCount = null;
    public UILabel curBidButtonText = null;
    public UILabel curFeeText = null;
    public UILabel yourBidPriceText = null;
    public UISprite selectedHighlight = null;
    public UITexture curItemTexture = null;
    public UIInput curBiddingInput = null;
    public UILabel curBiddingInputText = null;
    public UIButton curBiddingButton = null;

    public UISprite normalItemBkg = null;
    public UISprite equipmentScrollItemBkg = null;
    public UITexture equipmentItemBkg = null;
    public UITexture artifactItemBkg = null;

    private AuctionHelper.AuctionItemType _auctionItemType = AuctionHelper.AuctionItemType.INVALID;
    private AuctionHelper.AuctionType _auctionType = AuctionHelper.AuctionType.PUBLIC_AUCTION;
    private AuctionItemInfo _auctionItemInfo = null;
    private bool _isPublicAuction = false;
    /// <summary>
    /// Current price plus the minimum increment; recalculated in SetData and on every input change.
    /// </summary>
    private long _minBiddingAmount = 0L;
    /// <summary>
    /// The amount a confirmed bid sends. It is set from the input, prefilled to the minimum in the
    /// public hall and reset to 0 in the other hall.
    /// </summary>
    private long _yourBiddingAmount = 0L;

    /// <summary>
    /// Example: a price of 1000 with an increment of 50 gives a minimum bid of 1050. Subscriptions
    /// are added on every call, so each SetData needs a matching ClearData.
    /// </summary>
    public void SetData(AuctionHelper.AuctionType auctionType, AuctionItemInfo itemInfo)
    {
        _auctionType = auctionType;
        _auctionItemInfo = itemInfo;
        _auctionItemType = AuctionHelper.Instance.GetAuctionItemType(_auctionItemInfo);
        _isPublicAuction = _auctionType == AuctionHelper.AuctionType.PUBLIC_AUCTION;
        _minBiddingAmount = _auctionItemInfo != null ? (_auctionItemInfo.itemCurrentPrice + _auctionItemInfo.itemMinAddAmount) : 0L;

        AddEventHandler();

        ShowAuctionItemInfo();
        UpdateUI();
    }

    #region UI event handler

    public void OnBidButtonPressed()
    {
        // Zero or any amount below the minimum is refused with a toast. The public hall's message
        // includes the minimum amount; the other hall's message does not.
        if (_yourBiddingAmount == 0L || _yourBiddingAmount < _minBiddingAmount )
        {
            if (_auctionType == AuctionHelper.AuctionType.PUBLIC_AUCTION)
            {
                Dictionary<string, string> para = new Dictionary<string, string> ();
                para.Add ("0", _minBiddingAmount.ToString ());
                string toast = ScriptLocalization.GetWithPara("toast_exchange_auction_bid_too_low", para);
                UIManager.inst.toast.Show(toast);
            }
            else
            {
                UIManager.inst.toast.Show(Utils.XLAT("toast_exchange_black_market_bid_too_low"));
            }
            return;
        }

        // Only asks for confirmation here. AuctionBidding sends the request when OK is chosen,
        // using the amount as it stands at that moment.
        string confirmTitle = Utils.XLAT("exchange_auction_uppercase_bid_confirmation_title");
        string confirmContent = Utils.XLAT(_isPublicAuction ? "exchange_auction_bid_confirmation" : "exchange_black_market_bid_confirmation");
        Dictionary<string, string> paraTab = new Dictionary<string, string>();
        paraTab.Add("0", curItemTitle.text);
        paraTab.Add("1", Utils.FormatThousands(_yourBiddingAmount.ToString()));
        paraTab.Add("2", Utils.FormatThousands(_auctionItemInfo.itemFeePrice.ToString()));
        confirmContent = ScriptLocalization.GetWithPara(confirmContent, paraTab);
        string cancelButtonLabel = Utils.XLAT("id_uppercase_cancel");
        string okButtonLabel = Utils.XLAT("id_uppercase_confirm");
        UIManager.inst.ShowConfirmationBox(confirmTitle, confirmContent, cancelButtonLabel, okButtonLabel, ChooseConfirmationBox.ButtonState.OK_CANCEL, () =>
        {
            AuctionBidding();
        }, null, null);
    }

    /// <summary>
    /// Passes the lot to the listener and turns on this row's highlight; HideItemSelectedEffects
    /// turns it off.
    /// </summary>
    public void OnItemTexturePressed()
    {
        if (onAuctionItemPressed != null)
        {
            onAuctionItemPressed(_auctionItemInfo);
        }
        NGUITools.SetActive(selectedHighlight.gameObject, true);
    }

    /// <summary>
    /// Starts a delayed tooltip for the lot's item, anchored on its icon. OnItemRelease stops it,
    /// so the tip shows only while the icon is held.
    /// </summary>
    public void OnItemPress()
    {
        Utils.DelayShowTip(_auctionItemInfo.itemId, curItemTexture.transform);
    }

    public void OnItemRelease()
    {
        Utils.StopShowItemTip();
    }

    #endregion

    #region Public methods

    public void HideItemSelectedEffects()
    {
        NGUITools.SetActive(selectedHighlight.gameObject, false);
    }

    /// <summary>
    /// Parses the input into _yourBiddingAmount and writes a corrected value back into the field
    /// when needed. With a minimum of 1050: "0" becomes 1050 and is written back, "abc" becomes
    /// 1050 and is written back, an empty field becomes 1050 but stays empty, and a number outside
    /// the int range becomes the player's gold and is written back.
    /// </summary>
    public void OnBiddingAmountInputChange()
    {
        long bidAmount = 0L;
        // Also refreshes the stored minimum from the lot's current price, so the bid check uses
        // the latest price.
        long minBidAmount = _minBiddingAmount = _auctionItemInfo != null ? (_auctionItemInfo.itemCurrentPrice + _auctionItemInfo.itemMinAddAmount) : 0L;

        bool needUpdateInputValue = false;
        try
        {
            bidAmount = Convert.ToInt32(curBiddingInput.value);

            if (curBiddingInput.value == "0")
            {
                needUpdateInputValue = true;
                bidAmount = minBidAmount;
            }
        }
        catch (FormatException)
        {
            needUpdateInputValue = !string.IsNullOrEmpty(curBiddingInput.value);
            bidAmount = minBidAmount;
        }
        catch (OverflowException)
        {
            needUpdateInputValue = true;
            bidAmount = PlayerData.inst.userData.currency.gold;
        }
        finally
        {
            // Runs after the try and after either caught exception, so on every path above the
            // stored amount follows the last input.
            _yourBiddingAmount = bidAmount;
            if (needUpdateInputValue)
            {
                curBiddingInput.value = _yourBiddingAmount.ToString();
                curBiddingInputText.text = _yourBiddingAmount.ToString();
            }
            UpdateBiddingBtnStatus();
        }
    }

    public void ClearData()
    {
        RemoveEventHandler();
    }

    #endregion

    #region Private methods

    private void UpdateBiddingBtnStatus()
    {
    }

    IEnumerator HideItemSelectedHighlight()
    {
        yield return new WaitForSeconds(5f);
        HideItemSelectedEffects();
    }

    /// <summary>
    /// Sends the bid with the lot index, amount, hall type and server type. On success the response
    /// is decoded with refresh on, so every subscribed row redraws before onAuctionBiddingSuccessed
    /// runs. On failure with that specific errno the hall's lots are reloaded; other failures do
    /// nothing here.
    /// </summary>
    void AuctionBidding()
    {
        Hashtable postData = new Hashtable();
        postData.Add("uid", PlayerData.inst.uid);
        postData.Add("auction_id", _auctionItemInfo.itemIndex);
        postData.Add("price", _yourBiddingAmount);
        postData.Add("type", (int)_auctionType);
        postData.Add("server_type", _auctionItemInfo.itemServerType);
        MessageHub.inst.GetPortByAction("auction:bid").SendRequest(postData, (ret, data) =>
        {
            if (ret)
            {
                AuctionHelper.Instance.UpdateData(data as Hashtable);
                if (onAuctionBiddingSuccessed != null)
                {
                    onAuctionBiddingSuccessed();
                }
            }
            else
            {
                int errorCode = 0;
                Hashtable hashData = data as Hashtable;
                if (hashData != null)
                {
                    DatabaseTools.UpdateData(hashData, "errno", ref errorCode);
                }

                if (errorCode == 2030050)
                {
                    AuctionHelper.Instance.LoadAuctionData(_auctionType);
                }
            }
        }, true);
    }

    /// <summary>
    /// Redraws the parts that change over time. It is called from SetData, on every second tick and
    /// after a refreshing decode.
    /// </summary>
    void UpdateUI()
    {
        if (_auctionItemInfo == null)
        {
            return;
        }

        if (_isPublicAuction)
        {
            curPriceText.text = Utils.FormatThousands(_auctionItemInfo.itemCurrentPrice.ToString());
            
            // Appends the localized marker after the price when the player holds the top bid.
            if (_auctionItemInfo.isYourBiddingPrice)
            {
                curPriceText.text = string.Format("{0}[3FC526] ({1})[-]", curPriceText.text, Utils.XLAT("exchange_auction_bided_description"));
            }

            curMinAddAmount.text = Utils.FormatThousands(_auctionItemInfo.itemMinAddAmount.ToString());
        }
        else
        {
            curFeeText.text = Utils.FormatThousands(_auctionItemInfo.itemFeePrice.ToString());
            // Once the player has a bid in the non-public hall, the bid amount is shown and the
            // bid button and input are hidden; with no bid, the reverse holds.
            if (_auctionItemInfo.itemYourBidPrice > 0)
            {
                yourBidPriceText.text = Utils.FormatThousands(_auctionItemInfo.itemYourBidPrice.ToString());
            }
            NGUITools.SetActive(yourBidPriceText.transform.parent.gameObject, _auctionItemInfo.itemYourBidPrice > 0);
            NGUITools.SetActive(curBidButtonText.transform.parent.gameObject, _auctionItemInfo.itemYourBidPrice <= 0);
            NGUITools.SetActive(curBiddingInput.transform.parent.gameObject, _auctionItemInfo.itemYourBidPrice <= 0);
        }

        curItemCount.text = "x" + _auctionItemInfo.itemCount.ToString();
        // Seconds left are the end time minus the server clock, so the label counts down on each
        // tick while the lot itself stays unchanged.
        curLeftTimeText.text = Utils.FormatTime((_auctionItemInfo.itemEndTime - NetServerTime.inst.ServerTimestamp), true, false);

        curBidButtonText.text = Utils.XLAT("id_uppercase_bid");

        UpdateBiddingBtnStatus();

        if (_auctionItemInfo.itemEndTime - NetServerTime.inst.ServerTimestamp < 0 && onAuctionBiddingFinished != null)
        {
            onAuctionBiddingFinished();
        }
    }

    /// <summary>
    /// Draws the parts that change only when the lot does: the icon, the frames, the title and the
    /// bid input's starting value.
    /// </summary>
    void ShowAuctionItemInfo()
    {
        // Off and at full size by default; only a scroll whose equipment is found turns it back on
        // and draws its icon smaller.
        NGUITools.SetActive(equipmentScrollItemBkg.gameObject, false);
        curItemTexture.transform.localScale = Vector3.one;

        ItemStaticInfo itemInfo = null;

        // Artifacts get no item config, which skips the whole item block below and goes straight
        // to the artifact frame.
        switch (_auctionItemType)
        {
            case AuctionHelper.AuctionItemType.PROPS:
            case AuctionHelper.AuctionItemType.EQUIPMENT:
            case AuctionHelper.AuctionItemType.EQUIPMENT_SCROLL:
            case AuctionHelper.AuctionItemType.DK_EQUIPMENT:
            case AuctionHelper.AuctionItemType.DK_EQUIPMENT_SCROLL:
                itemInfo = ConfigManager.inst.DB_Items.GetItem(_auctionItemInfo.itemId);
                break;
            case AuctionHelper.AuctionItemType.ARTIFACT:
                break;
            default:
                break;
        }

        if (itemInfo != null)
        {
            // Rebuilds the icon only when the shown texture's name differs from the item's image,
            // so redrawing the same item does not reload it.
            if (curItemTexture.mainTexture == null || (curItemTexture.mainTexture != null && curItemTexture.mainTexture.name != itemInfo.Image))
            {
                BuilderFactory.Instance.HandyBuild(curItemTexture, itemInfo.ImagePath);
            }
            Utils.SetItemBackground(equipmentItemBkg, itemInfo.internalId);

            // Dragon knight types read their configs from the DragonKnight bag; all other types
            // use Hero.
            BagType bagType = BagType.Hero;
            switch (_auctionItemType)
            {
                case AuctionHelper.AuctionItemType.PROPS:
                case AuctionHelper.AuctionItemType.EQUIPMENT:
                case AuctionHelper.AuctionItemType.EQUIPMENT_SCROLL:
                    bagType = BagType.Hero;
                    break;
                case AuctionHelper.AuctionItemType.DK_EQUIPMENT:
                case AuctionHelper.AuctionItemType.DK_EQUIPMENT_SCROLL:
                    bagType = BagType.DragonKnight;
                    break;
                default:
                    break;
            }

            if (_auctionItemType == AuctionHelper.AuctionItemType.EQUIPMENT || _auctionItemType == AuctionHelper.AuctionItemType.DK_EQUIPMENT)
            {
                // Equipment property keys are the equipment id with "_0" appended; for example, id
                // 1203 gives "1203_0".
                FeedEquipmentData(itemInfo.ID + "_0", bagType);
            }
            else if (_auctionItemType == AuctionHelper.AuctionItemType.EQUIPMENT_SCROLL || _auctionItemType == AuctionHelper.AuctionItemType.DK_EQUIPMENT_SCROLL)
            {
                // A scroll shows the frame of the equipment it makes, found through the scroll
                // config and then the main equipment config. If either lookup fails, the scroll
                // keeps the default full-size item icon and no scroll background.
                ConfigEquipmentScrollInfo scrollData = ConfigManager.inst.GetEquipmentScroll(bagType).GetDataByItemID(itemInfo.internalId);
                if (scrollData != null)
                {
                    ConfigEquipmentMainInfo mainData = ConfigManager.inst.GetEquipmentMain(bagType).GetData(scrollData.equipmenID);
                    if (mainData != null)
                    {
                        FeedEquipmentData(mainData.ID + "_0", bagType);

                        NGUITools.SetActive(equipmentScrollItemBkg.gameObject, true);
                        BuilderFactory.Instance.HandyBuild(curItemTexture,scrollData.ImagePath(bagType));
                        curItemTexture.transform.localScale = new Vector3(0.72f, 0.72f, 1.0f);
                    }
                }
            }

            curItemTitle.text = string.Format("{0} [F0D484]x {1}[-]", itemInfo.LocName, _auctionItemInfo.itemCount.ToString());
            EquipmentManager.Instance.ConfigQualityLabelWithColor(curItemTitle, itemInfo.Quality);
        }

        // normalItemBkg is hidden in both branches, so a lot shows either the equipment background
        // or the artifact frame.
        if (!_auctionItemInfo.IsArtifact)
        {
            NGUITools.SetActive(normalItemBkg.gameObject, false);
            NGUITools.SetActive(equipmentItemBkg.gameObject, true);
            NGUITools.SetActive(artifactItemBkg.gameObject, false);
        }
        else
        {
            BuilderFactory.Instance.HandyBuild(artifactItemBkg, "Texture/Equipment/frame_equipment_5");
            NGUITools.SetActive(normalItemBkg.gameObject, false);
            NGUITools.SetActive(equipmentItemBkg.gameObject, false);
            NGUITools.SetActive(artifactItemBkg.gameObject, true);

            ArtifactInfo artifactInfo = ConfigManager.inst.DB_Artifact.Get(_auctionItemInfo.itemArtifactId);

            if (artifactInfo != null)
            {
                BuilderFactory.Instance.HandyBuild(curItemTexture, artifactInfo.ImagePath);

                curItemTitle.text = string.Format("{0} [F0D484]x {1}[-]", artifactInfo.Name, _auctionItemInfo.itemCount.ToString());
                // Artifacts are coloured with a fixed quality of 5, whatever the artifact.
                EquipmentManager.Instance.ConfigQualityLabelWithColor(curItemTitle, 5);
            }
        }

        // Runs last, so redrawing the lot also resets whatever the player had typed.
        UpdateBiddingInputText();
    }

    /// <summary>
    /// Looks up the equipment's property config, builds equipment data from it with zero for the
    /// other arguments, and draws that equipment's quality frame on equipmentItemBkg. Nothing
    /// changes when no config is found.
    /// </summary>
    void FeedEquipmentData(string equipmentId, BagType bagType)
    {
        ConfigEquipmentPropertyInfo equipmentProperty = ConfigManager.inst.GetEquipmentProperty(bagType).GetData(equipmentId);

        if (equipmentProperty != null)
        {
            var equipmentData = new EquipmentComponentData(equipmentProperty.equipID, 0, bagType, 0L);

            if (equipmentData != null)
            {
                BuilderFactory.Instance.HandyBuild(equipmentItemBkg, equipmentData.equipmentInfo.QualityImagePath, null, true, false);
            }
        }
    }

    /// <summary>
    /// The public hall prefills the input with the minimum bid, so pressing bid at once offers
    /// exactly that amount. The other hall clears the input to a placeholder and sets the amount to
    /// 0, which OnBidButtonPressed refuses until a bid is typed.
    /// </summary>
    void UpdateBiddingInputText()
    {
        if (_isPublicAuction)
        {
            _yourBiddingAmount = _auctionItemInfo.itemCurrentPrice + _auctionItemInfo.itemMinAddAmount;
            curBiddingInput.value = _yourBiddingAmount.ToString();
            string inputText = _yourBiddingAmount.ToString();
            curBiddingInputText.text = inputText;
            curBiddingInput.defaultText = inputText;
        }
        else
        {
            string inputDefaultText = Utils.XLAT("exchange_enter_bid_placeholder");
            curBiddingInput.value = string.Empty;
            _yourBiddingAmount = 0L;
            curBiddingInputText.text = inputDefaultText;
            curBiddingInput.defaultText = inputDefaultText;
        }
    }

    void OnSecondEventHandler(int time)
    {
        UpdateUI();
    }

    /// <summary>
    /// Ignores decodes with refresh off. Otherwise it finds the lot with the same index in the
    /// rebuilt list, because the held object is no longer in it, and redraws; if that lot is gone,
    /// the row keeps showing its old data.
    /// </summary>
    void OnAuctionItemDataUpdated(bool refresh)
    {
        if (!refresh)
        {
            return;
        }
        List<AuctionItemInfo> auctionItemList = AuctionHelper.Instance.GetAuctionItemInfoList();
        if (auctionItemList != null)
        {
            AuctionItemInfo itemInfo = auctionItemList.Find(x => x.itemIndex == _auctionItemInfo.itemIndex);
            if (itemInfo != null)
            {
                _auctionItemInfo = itemInfo;
                UpdateBiddingInputText();
                UpdateUI();
            }
        }
    }

    void AddEventHandler()
    {
        Oscillator.Instance.secondEvent += OnSecondEventHandler;
        AuctionHelper.Instance.onAuctionItemDataUpdated += OnAuctionItemDataUpdated;
    }

    /// <summary>
    /// Unsubscribes from the tick only when Oscillator reports itself available; the helper's event
    /// is unsubscribed in every case.
    /// </summary>
    void RemoveEventHandler()
    {
        if (Oscillator.IsAvailable)
        {
            Oscillator.Instance.secondEvent -= OnSecondEventHandler;
        }
        AuctionHelper.Instance.onAuctionItemDataUpdated -= OnAuctionItemDataUpdated;
    }

    #endregion
}
