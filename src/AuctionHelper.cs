/*
 * Keeps one shared cache of the auction hall's lots and the player's returned gold, filled from
 * server responses to the auction actions. ShowAuctionScene clears the cache, decodes a fresh
 * response and then opens the hall dialog. LoadAuctionData and bid responses go through
 * UpdateData, which decodes the response and can carry earlier bids over from the previous list.
 * Decode copies the current list into the backup list before rebuilding it, then raises
 * onAuctionItemDataUpdated so open renderers can redraw. ShowAuctionRecord fetches today's results
 * separately and hands them straight to a callback without caching them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB;

public class AuctionHelper
{
    /// <summary>
    /// Each request casts this value to int and sends it as the "type" field, so changing a number
    /// changes what is sent.
    /// </summary>
    public enum AuctionType
    {
        PUBLIC_AUCTION = 0,
        NON_PUBLIC_AUCTION = 1
    }

    public enum AuctionItemType
    {
        INVALID = 0,
        PROPS = 1,
        EQUIPMENT = 2,
        EQUIPMENT_SCROLL = 3,
        ARTIFACT = 4,
        DK_EQUIPMENT = 5,
        DK_EQUIPMENT_SCROLL = 6
    }

    /// <summary>
    /// The values are declared out of numeric order, so each name is tied to its explicit number
    /// and not to its position.
    /// </summary>
    public enum AuctionHistoryType
    {
        YOU_WIN = 2,
        OTHER_WIN = 0,
        AUCTION_HIGHER_PRICE_RETURN = 3,
        AUCTION_OTHER_WIN_RETURN = 1,
        AUCTION_BLACK_MARKET_YOU_WIN = 4
    }

    /// <summary>
    /// Raised at the end of every Decode that gets non-null data and passes Decode's refresh flag;
    /// item renderers subscribe per lot and ignore calls where the flag is false.
    /// </summary>
    public Action<bool> onAuctionItemDataUpdated;

    #region Singlton

    /// <summary>
    /// Created lazily on first access through Instance, so every caller shares this one cache and
    /// its event.
    /// </summary>
    private static AuctionHelper _instance = null;
    public static AuctionHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AuctionHelper();
            }
            return _instance;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Only Decode writes this, from the response's return_gold field, and only when refresh is
    /// true. ResetReturnGold2Zero clears it, and a decode with refresh false leaves the previous
    /// amount in place.
    /// </summary>
    private long _returnGoldAmount = 0L;
    public long ReturnGoldAmount
    {
        get
        {
            return _returnGoldAmount;
        }
    }

    /// <summary>
    /// Raw hall type from the last decoded response: 0 maps to PUBLIC_AUCTION, and any other value,
    /// not just 1, maps to NON_PUBLIC_AUCTION.
    /// </summary>
    private int _auctionHallType = 0;
    public AuctionType AuctionHallType
    {
        get
        {
            return _auctionHallType == 0 ? AuctionType.PUBLIC_AUCTION : AuctionType.NON_PUBLIC_AUCTION;
        }
    }

    /// <summary>
    /// Each Decode clears and refills this same list object with new AuctionItemInfo objects. Code
    /// holding the list sees the new lots, while code holding an old item keeps its old values.
    /// </summary>
    private List<AuctionItemInfo> auctionItemInfoList;
    public List<AuctionItemInfo> AuctionItemInfoList
    {
        get
        {
            return auctionItemInfoList;
        }
        set
        {
            this.auctionItemInfoList = value;
        }
    }

    /// <summary>
    /// Holds the lots as they were just before the latest Decode; UpdateData reads it to copy the
    /// player's earlier bid amounts onto the new lots.
    /// </summary>
    private List<AuctionItemInfo> auctionItemInfoBackupList;
    public List<AuctionItemInfo> AuctionItemInfoBackupList
    {
        get
        {
            return auctionItemInfoBackupList;
        }
        set
        {
            this.auctionItemInfoBackupList = value;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Requests today's finished auctions for the given hall type and turns each Hashtable entry
    /// into an AuctionRecordItemInfo; entries that are not Hashtables are skipped. The callback
    /// runs only on success, with the list sorted newest first, and is never called on failure.
    /// </summary>
    public void ShowAuctionRecord(AuctionType auctionType, Action<bool, List<AuctionRecordItemInfo>> callback)
    {
        Hashtable postData = new Hashtable();
        postData.Add("uid", PlayerData.inst.uid);
        postData.Add("type", (int)auctionType);
        MessageHub.inst.GetPortByAction("auction:getTodayAuction").SendRequest(postData, (ret, data) =>
        {
            if (ret)
            {
                ArrayList auctionRecordArray = data as ArrayList;
                List<AuctionRecordItemInfo> auctionRecordList = new List<AuctionRecordItemInfo>();
                if (auctionRecordArray != null)
                {
                    for (int i = 0; i < auctionRecordArray.Count; i++)
                    {
                        Hashtable itemData = auctionRecordArray[i] as Hashtable;
                        if (itemData != null)
                        {
                            int itemID = 0;
                            int itemCount = 0;
                            int itemWinTime = 0;
                            int auctionArtifactID = 0;
                            long itemWinPrice = 0L;
                            string winnerName = string.Empty;

                            DatabaseTools.UpdateData(itemData, "item_id", ref itemID);
                            DatabaseTools.UpdateData(itemData, "number", ref itemCount);
                            DatabaseTools.UpdateData(itemData, "mtime", ref itemWinTime);
                            DatabaseTools.UpdateData(itemData, "artifact", ref auctionArtifactID);
                            DatabaseTools.UpdateData(itemData, "winner_price", ref itemWinPrice);
                            DatabaseTools.UpdateData(itemData, "name", ref winnerName);

                            AuctionRecordItemInfo auctionRecord = new AuctionRecordItemInfo();
                            auctionRecord.itemId = itemID;
                            auctionRecord.itemCount = itemCount;
                            auctionRecord.itemWinTime = itemWinTime;
                            auctionRecord.itemArtifactId = auctionArtifactID;
                            auctionRecord.itemWinPrice = itemWinPrice;
                            auctionRecord.winerName = winnerName;

                            auctionRecordList.Add(auctionRecord);
                        }
                    }
                }
                if (callback != null)
                {
                    // Sorts by win time, descending: records won at 100, 300 and 200 come out as
                    // 300, 200, 100.
                    auctionRecordList.Sort((AuctionRecordItemInfo a, AuctionRecordItemInfo b) =>
                    {
                        return b.itemWinTime.CompareTo(a.itemWinTime);
                    });
                    callback(ret, auctionRecordList);
                }
            }
        }, true);
    }

    /// <summary>
    /// Clears both cached lists before decoding, so the backup taken inside Decode is empty and no
    /// earlier bids carry over. The hall dialog opens only after the cache holds the new lots, and
    /// not at all if the request fails.
    /// </summary>
    public void ShowAuctionScene(AuctionType auctionType)
    {
        Hashtable postData = new Hashtable();
        postData.Add("uid", PlayerData.inst.uid);
        postData.Add("type", (int)auctionType);
        MessageHub.inst.GetPortByAction("auction:getAuction").SendRequest(postData, (ret, data) =>
        {
            if (ret)
            {
                ClearAuctionCache();
                Decode(data as Hashtable);

                AuctionHallDlg.Parameter parameter = new AuctionHallDlg.Parameter();
                parameter.auctionType = auctionType;
                UI.UIManager.inst.OpenDlg("Auction/AuctionHallDlg", parameter, true, true, true);
            }
        }, true);
    }

    /// <summary>
    /// Reloads the lots through the loader path and decodes with refresh on and no backup merge.
    /// Return gold is therefore updated and subscribed renderers redraw; the optional callback runs
    /// only on success.
    /// </summary>
    public void LoadAuctionData(AuctionType auctionType, System.Action callback = null)
    {
        Hashtable postData = new Hashtable();
        postData.Add("uid", PlayerData.inst.uid);
        postData.Add("type", (int)auctionType);
        MessageHub.inst.GetPortByAction("auction:getAuction").SendLoader(postData, (ret, data) =>
        {
            if (ret)
            {
                UpdateData(data as Hashtable);
                if (callback != null)
                {
                    callback();
                }
            }
        }, true, false);
    }

    public List<AuctionItemInfo> GetAuctionItemInfoList()
    {
        return auctionItemInfoList;
    }

    /// <summary>
    /// Artifacts are recognised from the item info itself before any item lookup, so an artifact
    /// lot is never classified by its itemId; a null info gives INVALID.
    /// </summary>
    public AuctionItemType GetAuctionItemType(AuctionItemInfo itemInfo)
    {
        if (itemInfo == null)
        {
            return AuctionItemType.INVALID;
        }

        if (itemInfo.IsArtifact)
        {
            return AuctionItemType.ARTIFACT;
        }
        return GetAuctionItemType(itemInfo.itemId);
    }

    /// <summary>
    /// Classifies by the item config entry: the four equipment kinds map to their own values, any
    /// other known item is PROPS, and an id with no config entry is INVALID.
    /// </summary>
    public AuctionItemType GetAuctionItemType(int itemId)
    {
        ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(itemId);
        if (itemInfo != null)
        {
            if (itemInfo.Type == ItemBag.ItemType.equipment)
            {
                return AuctionItemType.EQUIPMENT;
            }
            if (itemInfo.Type == ItemBag.ItemType.equipment_scroll)
            {
                return AuctionItemType.EQUIPMENT_SCROLL;
            }
            if (itemInfo.Type == ItemBag.ItemType.dk_equipment)
            {
                return AuctionItemType.DK_EQUIPMENT;
            }
            if (itemInfo.Type == ItemBag.ItemType.dk_equipment_scroll)
            {
                return AuctionItemType.DK_EQUIPMENT_SCROLL;
            }
            return AuctionItemType.PROPS;
        }
        return AuctionItemType.INVALID;
    }

    public void ResetReturnGold2Zero()
    {
        _returnGoldAmount = 0L;
    }

    /// <summary>
    /// Decodes the response, then, if updateWithBackup is set, gives each new lot the
    /// itemYourBidPrice of the old lot with the same hall type, item id and lot index. Lots with no
    /// match keep the bid decoded from the server. Decode raises onAuctionItemDataUpdated before
    /// this merge, so listeners run before the carried-over bids are applied.
    /// </summary>
    public void UpdateData(Hashtable data, bool refresh = true, bool updateWithBackup = false)
    {
        Decode(data, refresh);
        
        if (updateWithBackup && auctionItemInfoList != null)
        {
            auctionItemInfoList.ForEach(x =>
            {
                if (auctionItemInfoBackupList != null)
                {
                    AuctionItemInfo itemBackup = auctionItemInfoBackupList.Find(y => y.auctionType == x.auctionType && y.itemId == x.itemId && y.itemIndex == x.itemIndex);
                    if (itemBackup != null)
                    {
                        x.itemYourBidPrice = itemBackup.itemYourBidPrice;
                    }
                }
            });
        }
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Null data leaves the cache, the backup and the event untouched. Otherwise the current lots
    /// become the backup, and the list is cleared and refilled in place with one AuctionItemInfo
    /// per Hashtable in auction_item.
    /// </summary>
    private void Decode(Hashtable data, bool refresh = true)
    {
        if (data == null)
        {
            return;
        }

        if (auctionItemInfoList == null)
        {
            auctionItemInfoList = new List<AuctionItemInfo>();
        }
        // Copies the list before Clear, because the backup must hold the old lot objects and not
        // the same list that is about to be emptied.
        auctionItemInfoBackupList = new List<AuctionItemInfo>(auctionItemInfoList.ToArray());
        auctionItemInfoList.Clear();

        ArrayList auctionArray = new ArrayList();

        if (refresh)
        {
            DatabaseTools.UpdateData(data, "return_gold", ref _returnGoldAmount);
        }
        // Read before the loop so that each lot below is stamped, through AuctionHallType, with
        // this response's hall type.
        DatabaseTools.UpdateData(data, "type", ref _auctionHallType);
        DatabaseTools.CheckAndParseOrgData(data["auction_item"], out auctionArray);
        if (auctionArray != null)
        {
            for (int i = 0; i < auctionArray.Count; i++)
            {
                Hashtable auctionData = auctionArray[i] as Hashtable;
                if (auctionData != null)
                {
                    int itemIndex = 0;
                    int itemId = 0;
                    int itemCount = 0;
                    int itemServerType = 0;
                    int itemArtifactId = 0;
                    int itemEndTime = 0;
                    long topUID = 0L;
                    long itemCurrentPrice = 0L;
                    long itemMinAddAmount = 0L;
                    long itemYourBidPrice = 0L;
                    long itemFeePrice = 0L;
                    int isYourBiddingPrice = 0;
                    DatabaseTools.UpdateData(auctionData, "id", ref itemIndex);
                    DatabaseTools.UpdateData(auctionData, "number", ref itemCount);
                    DatabaseTools.UpdateData(auctionData, "item_id", ref itemId);
                    // end_time is an absolute server timestamp; the renderers subtract the
                    // current server time from it.
                    DatabaseTools.UpdateData(auctionData, "end_time", ref itemEndTime);
                    DatabaseTools.UpdateData(auctionData, "server_type", ref itemServerType);
                    DatabaseTools.UpdateData(auctionData, "artifact", ref itemArtifactId);
                    DatabaseTools.UpdateData(auctionData, "price", ref itemCurrentPrice);
                    DatabaseTools.UpdateData(auctionData, "min_add_price", ref itemMinAddAmount);
                    DatabaseTools.UpdateData(auctionData, "is_self", ref isYourBiddingPrice);
                    DatabaseTools.UpdateData(auctionData, "top_uid", ref topUID);
                    DatabaseTools.UpdateData(auctionData, "fee", ref itemFeePrice);
                    DatabaseTools.UpdateData(auctionData, "bid", ref itemYourBidPrice);

                    AuctionItemInfo auctionItem = new AuctionItemInfo();

                    auctionItem.itemIndex = itemIndex;
                    auctionItem.itemCurrentPrice = itemCurrentPrice;
                    auctionItem.itemId = itemId;
                    auctionItem.itemCount = itemCount;
                    auctionItem.itemMinAddAmount = itemMinAddAmount;
                    auctionItem.itemEndTime = itemEndTime;
                    auctionItem.itemServerType = itemServerType;
                    auctionItem.itemArtifactId = itemArtifactId;
                    auctionItem.itemFeePrice = itemFeePrice;
                    auctionItem.itemYourBidPrice = itemYourBidPrice;
                    // Whether the player holds the top bid comes from comparing top_uid with the
                    // player's uid.
                    auctionItem.isYourBiddingPrice = topUID == PlayerData.inst.uid ? true : false;
                    auctionItem.auctionType = AuctionHallType;
                    
                    auctionItemInfoList.Add(auctionItem);
                }
            }
        }

        // Fires even when auction_item was missing or empty and the list ended up empty.
        if (onAuctionItemDataUpdated != null)
        {
            onAuctionItemDataUpdated(refresh);
        }
    }

    /// <summary>
    /// Empties both lists in place without replacing them, so anyone holding either list reference
    /// sees it empty.
    /// </summary>
    void ClearAuctionCache()
    {
        if (auctionItemInfoList != null)
        {
            auctionItemInfoList.Clear();
        }

        if (auctionItemInfoBackupList != null)
        {
            auctionItemInfoBackupList.Clear();
        }
    }

    #endregion
}
