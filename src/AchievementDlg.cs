/*
 * Lists one row per achievement returned by GetTotalDatas and keeps the rows current through
 * DB_Achievements events while the dialog is open. Each row is indexed twice: by achievement id in
 * items, and by group id in group2itemId, which maps to the id the row was created with. A created
 * or changed achievement is therefore routed to its group's row even when its id differs. Closing
 * stops every row's refresh, empties both maps and unsubscribes.
 */
using DB;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class AchievementDlg : Dialog
{
    public UILabel title;
    public UIGrid container;
    public UIScrollView scrollView;
    public AchievementItemRenderer itemPrefab;

    private Dictionary<int, AchievementItemRenderer> items = new Dictionary<int, AchievementItemRenderer>();
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each group may appear only once among the
    /// totals.
    /// </summary>
    private Dictionary<int, int> group2itemId = new Dictionary<int, int>();

    public override void OnOpen(UIControler.UIParameter orgParam)
    {
        base.OnOpen(orgParam);
        UpdateUI();
        AddEventHandler();
    }

    private void UpdateUI()
    {
        List<AchievementData> totals = DBManager.inst.DB_Achievements.GetTotalDatas();
        items.Clear();
        for (int i = 0; i < totals.Count; i++)
        {
            GameObject go = NGUITools.AddChild(container.gameObject, itemPrefab.gameObject);
            NGUITools.SetActive(go, true);
            AchievementItemRenderer item = go.GetComponent<AchievementItemRenderer>();
            item.SetData(totals[i].AchievementId);
            items.Add(totals[i].AchievementId, item);
            // Reads GroupId after SetData, because SetData is where the row sets it.
            group2itemId.Add(item.GroupId, totals[i].AchievementId);
        }
        container.Reposition();
        scrollView.ResetPosition();
    }

    private void AddEventHandler()
    {
        DBManager.inst.DB_Achievements.onDataRemove += OnRemoveHandler;
        DBManager.inst.DB_Achievements.onDataCreated += OnAddHandler;
        // Created and changed achievements both go to OnAddHandler, which redraws the row for that
        // group.
        DBManager.inst.DB_Achievements.onDataChanged += OnAddHandler;
    }

    private void RemoveEventHandler()
    {
        DBManager.inst.DB_Achievements.onDataRemove -= OnRemoveHandler;
        DBManager.inst.DB_Achievements.onDataCreated -= OnAddHandler;
        DBManager.inst.DB_Achievements.onDataChanged -= OnAddHandler;
    }

    /// <summary>
    /// A removal only stops the row's per-second refresh; the row stays in the list and on screen.
    /// </summary>
    private void OnRemoveHandler(long id)
    {
        int achievementId = (int)id;
        if (items.ContainsKey(achievementId))
        {
            AchievementItemRenderer item = items[achievementId];
            item.Clear();
        }
    }

    private void OnAddHandler(long id)
    {
        int achievementId = (int)id;
        AchievementData data = DBManager.inst.DB_Achievements.Get(achievementId);
        // The lookup goes through the group, while items keeps the original id. For example, if
        // achievement 102 of the same group as 101 is created, row 101 is found and redrawn with
        // the data for 102.
        if (group2itemId.ContainsKey(data.GroupId))
        {
            int itemId = group2itemId[data.GroupId];
            AchievementItemRenderer item = items[itemId];
            item.SetData(achievementId);
        }
    }

    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
        foreach (AchievementItemRenderer item in items.Values)
        {
            item.Clear();
        }
        group2itemId.Clear();
        items.Clear();
        RemoveEventHandler();
    }
}
