/*
 * Lists the dragon knight skill stages in a scrolling grid, one pooled row per stage. On show the
 * pool is bound to the prefab and root, and the rows are rebuilt from the skill config. On hide
 * every row is cleared, deactivated and returned to the pool. itemDict maps stage id to row so
 * ClearData can reach every row it created.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;

public class DragonKnightSkillDlg : Dialog
{
    public UIScrollView scrollView;
    public UIGrid grid;
    public GameObject itemPrefab;
    public GameObject itemRoot;
    private Dictionary<int, DragonKnightSkillStageRenderer> itemDict = new Dictionary<int, DragonKnightSkillStageRenderer>();
    private GameObjectPool itemPool = new GameObjectPool();

    public override void OnShow(UIControler.UIParameter orgParam)
    {
        base.OnShow(orgParam);

        itemPool.Initialize(itemPrefab, itemRoot);

        ShowDragonKnightSkill();
    }

    public override void OnHide(UIControler.UIParameter orgParam)
    {
        base.OnHide(orgParam);

        ClearData();
    }

    private void ShowDragonKnightSkill()
    {
        // Rows from an earlier show are returned before new ones are taken.
        ClearData();

        Dictionary<int, List<DragonKnightSkillInfo>> stageInfo = ConfigManager.inst.DB_DragonKnightSkill.GetDragonKnightAllStageInfo();
        if (stageInfo != null && stageInfo.Count > 0)
        {
            // Stages are added in the config dictionary's order until one is locked, and that
            // locked stage is still shown: with stage 1 unlocked, stage 2 locked and stage 3
            // present, rows for 1 and 2 appear and 3 is left out.
            bool shouldStop = false;

            foreach (KeyValuePair<int, List<DragonKnightSkillInfo>> pair in stageInfo)
            {
                if (shouldStop) break;

                DragonKnightSkillStageRenderer item = CreateItemRenderer(pair.Value);
                itemDict.Add(pair.Key, item);

                shouldStop = ConfigManager.inst.DB_DragonKnightSkill.IsStageSkillsLocked(pair.Key);
            }
        }

        Reposition();
    }

    private void ClearData()
    {
        foreach (KeyValuePair<int, DragonKnightSkillStageRenderer> pair in itemDict)
        {
            pair.Value.ClearData();
            var item = pair.Value.gameObject;
            item.SetActive(false);
            itemPool.Release(item);
        }

        itemDict.Clear();
        itemPool.Clear();
    }

    private void Reposition()
    {
        // Lays out the grid and moves the scroll view back to its start, then turns its object off
        // and on, which runs its disable and enable steps.
        grid.repositionNow = true;
        grid.Reposition();

        scrollView.ResetPosition();

        scrollView.gameObject.SetActive(false);
        scrollView.gameObject.SetActive(true);
    }

    private DragonKnightSkillStageRenderer CreateItemRenderer(List<DragonKnightSkillInfo> stageInfo)
    {
        // Rows come from the pool as children of the grid.
        var itemObject = itemPool.AddChild(grid.gameObject);
        itemObject.SetActive(true);
        var renderer = itemObject.GetComponent<DragonKnightSkillStageRenderer>();
        renderer.SetData(stageInfo);

        return renderer;
    }
}
