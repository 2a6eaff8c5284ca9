/*
 * Lists the bag items that the current tab of the button bar allows to be broken down, and ties
 * their selection to a rewards panel. A tab change rebuilds the grid through UpdateUI, which
 * reuses tiles stored in totals by item id, creates missing ones from the prefab and hides the
 * rest. A tile's chosen amount is mapped to its reward item and added to the rewards panel.
 * Unselecting a reward, or the panel's OnSelterDelegate, clears the tiles again. Handlers are
 * hooked in OnOpen and unhooked in OnClose, and item database updates or removals refresh or hide
 * the matching tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UI;
using DB;

public class FurnaceItemsDlg : UI.Dialog
{
    public UILabel title;
    public UIGrid[] contents;
    public UIScrollView[] scrolls;
    public UIButtonBar bar;
    public FurnaceItem itemPrefab;
    public FurnaceRewards rewards;
    public GameObject empty;

    /// <summary>
    /// Every tile created so far, keyed by item id; tiles are hidden rather than destroyed, so
    /// entries outlive tab changes.
    /// </summary>
    private Dictionary<int, FurnaceItem> totals = new Dictionary<int, FurnaceItem>();

    /// <summary>
    /// Only the first grid and the first scroll view are ever used.
    /// </summary>
    private UIGrid Content
    {
        get
        {
            return contents[0]; 
        }
    }

    private UIScrollView Scroll
    {
        get
        {
            return scrolls[0];
        }
    }

    void OnViewChange(int index)
    {
        NGUITools.SetActive(Scroll.gameObject, true);
        List<ItemStaticInfo> items = GetData();
        NGUITools.SetActive(empty, items.Count == 0);
        UpdateUI();
    }

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        AddEventHandler();
    }

    public override void OnShow(UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);
        // The grid itself is built by OnViewChange, which AddEventHandler hooks to the bar's
        // selection handler.
        bar.SelectedIndex = 0;
    }

    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
        RemoveEventHandler();
    }

    void RefreshLeftArea()
    {
        
    }

    /// <summary>
    /// Keeps, in source order, only entries of the given type that the player owns at least one of.
    /// </summary>
    List<ItemStaticInfo> FilterData(List<ItemStaticInfo> sources, ItemBag.ItemType type)
    {
        List<ItemStaticInfo> results = new List<ItemStaticInfo>();
        for (int i = 0; i < sources.Count; i++)
        {
            if (sources[i].Type == type)
            {
                int count  = ItemBag.Instance.GetItemCount(sources[i].internalId);
                if (count > 0)
                results.Add(sources[i]);
            }
        }
        return results;
    }

    List<ItemStaticInfo> GetData()
    {
        // The selected tab index is passed straight through as the query for the item list.
        return ConfigManager.inst.DB_MagicSelter.GetAllDisbandItems(bar.SelectedIndex);
    }

    void UpdateUI()
    {
        List<ItemStaticInfo> items = GetData();
        NGUITools.SetActive(empty, items.Count == 0);

        // Ids in this tab's list, used after the loop to hide every other stored tile; Add throws
        // if the list repeats an id.
        Dictionary<int, bool> pairs = new Dictionary<int, bool>();

        for (int i = 0; i < items.Count; i++)
        {
            FurnaceItem item = GetItem(items[i].internalId);
            // Assigned rather than added, so a reused tile never collects extra handlers.
            item.OnItemSelected = OnItemSelectedHandler;
            pairs.Add(items[i].internalId, true);
            item.SetData(items[i].internalId);
        }

        foreach (int key in totals.Keys)
        {
            if (!pairs.ContainsKey(key))
            {
                NGUITools.SetActive(totals[key].gameObject, false);
            }
        }

        // Reposition after the visibility changes so hidden tiles leave no gaps, then scroll back
        // to the start.
        Content.Reposition();
        Scroll.ResetPosition();
    }

    void OnItemSelectedHandler(int itemId, int count)
    {
        // Maps the chosen item to the reward it yields; with no mapping the selection is ignored.
        ItemStaticInfo itemInfo = ConfigManager.inst.DB_MagicSelter.GetRewardItem(itemId);
        if (itemInfo != null)
        {
            rewards.Add(itemInfo.internalId, itemId, count);            
        }
    }

    FurnaceItem GetItem(int itemId)
    {
        if (totals.ContainsKey(itemId))
        {
            NGUITools.SetActive(totals[itemId].gameObject, true);
            return totals[itemId];
        }
        GameObject itemObj = NGUITools.AddChild(Content.gameObject, itemPrefab.gameObject);
        FurnaceItem item = itemObj.GetComponent<FurnaceItem>();
        // A reused tile keeps the tab index from when it was first created.
        item.containIndex = bar.SelectedIndex;
        NGUITools.SetActive(itemObj, true);
        totals.Add(itemId, item);
        return item;
    }

    void AddEventHandler()
    {
        bar.OnSelectedHandler += OnViewChange;
        rewards.OnSelterDelegate += OnSelterHandler;
        rewards.OnItemUnSelected += OnUnSelectedItemFromReward;
        DBManager.inst.DB_Item.onDataRemove += OnItemDataRemove;
        DBManager.inst.DB_Item.onDataUpdated += OnItemDataUpdate;
    }

    /// <summary>
    /// A reward can come from several items; each of them that has a tile gets its choice cleared
    /// and its contribution reported to the panel as zero.
    /// </summary>
    void OnUnSelectedItemFromReward(int rewardId)
    {
        List<int> itemIds = ConfigManager.inst.DB_MagicSelter.GetDisbandItemFromRewardItem(rewardId);
        for (int i = 0; i < itemIds.Count; i++)
        {
            if (totals.ContainsKey(itemIds[i]))
            {
                totals[itemIds[i]].Clear();
                rewards.Add(rewardId, itemIds[i], 0);
            }
        }
    }

    void OnSelterHandler()
    {
        bool dirty = false;
        // Clears every tile's choice; Clear returns false only when it hid a tile whose item ran
        // out, and only then is the grid repositioned.
        foreach (var btn in totals.Values) 
        {
            if (btn != null && !btn.Clear())
            {
                dirty = true;
            }
        }
        if (dirty)
        {
            Content.Reposition();   
        }
    }

    void RemoveEventHandler()
    {     
        rewards.OnSelterDelegate -= OnSelterHandler;
        rewards.OnItemUnSelected -= OnUnSelectedItemFromReward;
        bar.OnSelectedHandler -= OnViewChange;
        rewards.OnItemUnSelected = null;
        DBManager.inst.DB_Item.onDataRemove -= OnItemDataRemove;
        DBManager.inst.DB_Item.onDataUpdated -= OnItemDataUpdate;
    }

    void OnInventoryDataRemove(long uid, long itemId)
    {
        if (uid == PlayerData.inst.uid)
        {
            
        }
    }

    void OnInventoryDataUpdate(long uid, long itemId)
    {
        if (uid == PlayerData.inst.uid)
        {
            
        }
    }

    private void OnItemDataRemove(int itemId)
    {
        // Hides the tile only if one exists for the id.
        RemoveItem(itemId);
    }
    
    private void OnItemDataUpdate(int itemId)
    {
        RefreshItem(itemId);
    }

    private void RefreshItem(int itemId)
    {
        if (totals.ContainsKey(itemId))
        {
            FurnaceItem item = totals[itemId];
            // Refresh keeps any chosen amount as an upper bound on the shown count.
            item.Refresh();
        }
    }

    private void RemoveItem(int itemId)
    {
        if (totals.ContainsKey(itemId))
        {
            FurnaceItem item = totals[itemId];
            NGUITools.SetActive(item.gameObject, false);
            // The empty marker is recomputed from the tab's config list, not from the tiles that
            // are still visible.
            List<ItemStaticInfo> items = GetData();
            NGUITools.SetActive(empty, items.Count == 0);
            Content.Reposition();
        }
    }
}
