/*
 * Lets a player drag a dragon knight talent skill onto one of three assigned-skill slots and sends
 * the resulting layout to the server. OnDragDropStart records where the drag began and which
 * talent it carries. OnDragDropRelease reads the drop slot from the surface's parent name, builds
 * a new slot-to-talent table from a copy of the stored layout with AssignedSkills, and posts it
 * under the setSkill action. An invalid slot or a failed request undoes the drag through
 * ResetDragStatus. The three origin fields are written at drag start and read at release, so
 * release relies on start having run first.
 */
using System;
using UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DB;

public class DragonKnightDragDropItem : UIDragDropItemEx
{
    /// <summary>
    /// Slot number the drag began in; 0 when the item's parent is not an AssignedSkill_N slot.
    /// </summary>
    private int _originSlot;
    /// <summary>
    /// Talent the dragged item carries, taken from the stored layout or, failing that, from the
    /// parent renderer.
    /// </summary>
    private int _originSlotTalentId;
    private DragonKnightSkillSettingItemRenderer _settingItem;

    /// <summary>
    /// Folder prefix for the drag image's texture path.
    /// </summary>
    protected override string DragImagePath
    {
        get
        {
            return "Texture/Talent/Icon/";
        }
    }

    protected override bool GenerateNewSurface
    {
        get { return false; }
    }

    protected override void OnDragDropStart ()
    {
        _originSlot = GetSkillSlotIndex(transform.parent.name);
        _originSlotTalentId = GetSlotSkillId(_originSlot);
        _settingItem = transform.parent.GetComponent<DragonKnightSkillSettingItemRenderer>();

        // An empty or non-slot origin gives id 0 from the layout, so a drag from a talent entry
        // outside the slots takes its id from the parent renderer instead.
        if (_originSlotTalentId <= 0 && _settingItem != null && _settingItem.TalentInfo != null)
        {
            _originSlotTalentId = _settingItem.TalentInfo.internalId;
        }

        base.OnDragDropStart();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        CheckCloneObjects();

        // The slot number comes from the parent of the surface hit: a parent named AssignedSkill_2
        // gives slot 2 and the talent currently stored there.
        int slot = GetSkillSlotIndex(surface.transform.parent.name);
        int skillId = GetSlotSkillId(slot);

        if (IsAvailabeSlot(slot))
        {
            base.OnDragDropRelease(surface);

            Hashtable postData = new Hashtable();
            Hashtable skills = AssignedSkills(_originSlot, _originSlotTalentId, slot, skillId);

            postData.Add("uid", PlayerData.inst.uid);
            postData.Add("skills", skills);

            // Without a valid origin talent AssignedSkills returns null, so no request goes out.
            if (skills != null && skills.Count > 0)
            {
                MessageHub.inst.GetPortByAction("dragonKnight:setSkill").SendRequest(postData, delegate (bool ret, object data)
                {
                    // 如果服务器调用失败，就回滚。
                    if (ret == false)
                    {
                        ResetDragStatus();
                    }

                    BringBackward();
                    AudioManager.Instance.StopAndPlaySound("sfx_city_dragon_skill_assign");
                });
            }
        }
        else
        {
            ResetDragStatus();
            BringBackward();
        }

        // Runs on every path, whether the drop was rejected, sent nothing or is still awaiting the
        // server.
        EnableGeneratedObject(this.gameObject);
    }

    /// <summary>
    /// 槽里面已经有技能的情况下，UIGrid内的位置不是父槽，而是克隆物体，在此进行重置
    /// </summary>

    private void CheckCloneObjects()
    {
        if (this.cloneOnDrag == true && mTouch.dragged != null)
        {
            NGUITools.SetActive(mTouch.dragged, false);
        }
    }

    #region 状态，数据重置
    private void ResetDragStatus()
    {
        if (this.cloneOnDrag == false)
        {
            // 不是clone时
            ResetDropItem();
        }
        else
        {
            // clone时，把克隆对象隐藏
            this.ClearCurrentTexture(true);
        }
    }

    /// <summary>
    /// Strips the AssignedSkill_ prefix and parses the rest: AssignedSkill_3 gives 3, and any name
    /// that does not parse gives 0, which IsAvailabeSlot rejects.
    /// </summary>
    private int GetSkillSlotIndex(string surfaceParentName)
    {
        string indexStr = surfaceParentName.Replace("AssignedSkill_", string.Empty);
        int slotIndex = 0;
        int.TryParse(indexStr, out slotIndex);

        return slotIndex;
    }

    /// <summary>
    /// Reads the talent stored for a slot from the dungeon data record fetched with key 0; returns
    /// 0 when the record, its layout or the slot entry is missing.
    /// </summary>
    private int GetSlotSkillId(int slotIndex)
    {
        int skillId = 0;
        DragonKnightDungeonData dkDungeonData = DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData(0);

        if (dkDungeonData != null && dkDungeonData.AssignedSkill != null)
        {
            dkDungeonData.AssignedSkill.talentSkills.TryGetValue(slotIndex, out skillId);
        }

        return skillId;
    }

    /// <summary>
    /// Example with stored layout {1:101, 2:102}: dragging 101 from slot 1 onto slot 2 removes 101,
    /// puts it in slot 2, then removes 102 and puts it in slot 1, giving the swap {1:102, 2:101}.
    /// Dropping 101 onto an empty slot 3 gives {3:101}, because AssignSkill ignores talent id 0 for
    /// the origin. If the origin is not a slot, only the target changes, and the talent it held
    /// leaves the layout.
    /// </summary>
    private Hashtable AssignedSkills(int originSlot, int originSlotTalentId, int finalSlot, int finalSlotTalentId)
    {
        //把原先槽中的技能删除，赋值到目标槽中
        //如果目标槽中已经有技能了，则将原先技能换到源槽中

        if (originSlotTalentId <= 0 || !IsAvailabeSlot(finalSlot))
        {
            return null;
        }

        DragonKnightDungeonData dkDungeonData = DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData(0);
        Dictionary<int, int> assignedSkills = new Dictionary<int, int>();
        // A copy of the database's layout, so local data changes only when the server's answer
        // brings the saved layout back.
        assignedSkills = (dkDungeonData != null) ? new Dictionary<int, int>(dkDungeonData.AssignedSkill.talentSkills) : assignedSkills;

        RemoveExistSkill(originSlotTalentId, ref assignedSkills);
        AssignSkill(finalSlot, originSlotTalentId, ref assignedSkills);

        if (IsAvailabeSlot(originSlot))
        {
            RemoveExistSkill(finalSlotTalentId, ref assignedSkills);
            AssignSkill(originSlot, finalSlotTalentId, ref assignedSkills);
        }

        return ConvertDict2Hash(assignedSkills);
    }

    /// <summary>
    /// Copies the layout into a Hashtable keyed by the slot number's string form, so {1:102}
    /// becomes {"1":102}; a null input gives an empty table.
    /// </summary>
    private Hashtable ConvertDict2Hash(Dictionary<int, int> dict)
    {
        Hashtable hash = new Hashtable();
        if (dict != null)
        {
            foreach (KeyValuePair<int, int> pair in dict)
            {
                hash.Add(pair.Key.ToString(), pair.Value);
            }
        }

        return hash;
    }

    /// <summary>
    /// Slots 1 to 3 are the only valid targets; 0 marks a failed parse.
    /// </summary>
    private bool IsAvailabeSlot(int slot)
    {
        if (slot <= 0 || slot > 3)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes the first entry whose talent equals the id; when none matches, removeSlot stays 0
    /// and Remove is called with key 0, which no valid slot uses.
    /// </summary>
    private void RemoveExistSkill(int removeSkillId, ref Dictionary<int, int> assignedSkills)
    {
        int removeSlot = 0;

        if (assignedSkills != null)
        {
            foreach (KeyValuePair<int, int> pair in assignedSkills)
            {
                if (pair.Value == removeSkillId)
                {
                    removeSlot = pair.Key;
                    break;
                }
            }
            assignedSkills.Remove(removeSlot);
        }
    }

    /// <summary>
    /// Sets or adds the slot's talent, ignoring slots outside 1 to 3 and ids of 0 or below.
    /// </summary>
    private void AssignSkill(int slotIndex, int assignSkillId, ref Dictionary<int, int> assignedSkills)
    {
        if (!IsAvailabeSlot(slotIndex) || assignSkillId <= 0)
        {
            return;
        }

        if (assignedSkills != null)
        {
            if (assignedSkills.ContainsKey(slotIndex))
            {
                assignedSkills[slotIndex] = assignSkillId;
            }
            else
            {
                assignedSkills.Add(slotIndex, assignSkillId);
            }
        }
    }
    #endregion
}
