/*
 * Runs the dungeon battle HUD: the stamina label, three talent skill slots, the kill stack items,
 * the VIP speed and quick battle buttons, and a scene pivot kept lined up with the room view.
 * Changes to knight and dungeon data come in through DB events that are subscribed in OnEnable,
 * and they refresh the label and rebuild the skill bar. When a slot's toggle changes, OnChanged
 * raises m_Changed. The next Update then sends one skill request for each slot that is toggled on
 * and off cooldown, or a normal attack (id 0) if no slot qualifies. Cooldowns are ticked from
 * outside through DecreaseCDTime and TriggerCoolDownTimer.
 */
using DB;
using KingdomUtils;
using System;
using UI;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UI.DragonKnight;

public class DragonKnightBattleHud : MonoBehaviour
{
    /// <summary>
    /// Every loop reads only TalentSlots[0..2], so the inspector array must hold at least three
    /// slots or indexing throws.
    /// </summary>
    const int ASSIGNED_SKILL_COUNT = 3;

    public Camera SceneCamera;
    public Transform ScenePivot;
    public DragonKnightTalentSkillSlot[] TalentSlots;
    public UIGrid KillStackGrid;
    public GameObject KillStackItemPrefab;
    public MyPlayerHUD MyHUD;
    public UILabel SpiritValue;
    public Animation SpiritAnimation;
    public UITable Table;
    public UIButton BagButton;
    public UIButton ItemButotn;
    public UIButton SpeedButton;
    public UIButton QuickBattleButton;

    /// <summary>
    /// Starts true, so the first Update after the HUD appears already sends a skill choice, which
    /// is a normal attack if nothing is toggled.
    /// </summary>
    bool m_Changed = true;

    void Start()
    {
        // The skill bar is built before the stamina label is filled. Both read PlayerData
        // directly, so the HUD shows current values even before any DB event fires.
        this.InitiSkillBar();
        this.OnKnightChanged(PlayerData.inst.dragonKnightData);
    }

    void OnEnable()
    {
        DB.DBManager.inst.DB_DragonKnight.onDataChanged += new System.Action<DragonKnightData>(this.OnKnightChanged);
        DB.DBManager.inst.DB_DragonKnightDungeon.onDataChanged += OnDungeonChanged;
    }

    void OnDisable()
    {
        // Unsubscribing from the DB events is only tried while the engine is available, ready and
        // not shutting down. Otherwise the handlers are left attached.
        if (GameEngine.IsAvailable && GameEngine.IsReady() && !GameEngine.IsShuttingDown)
        {
            DB.DBManager.inst.DB_DragonKnight.onDataChanged -= new System.Action<DragonKnightData>(this.OnKnightChanged);
            DB.DBManager.inst.DB_DragonKnightDungeon.onDataChanged -= OnDungeonChanged;
        }
    }

    public void OnSkip()
    {
        BattleManager.Instance.AutoAttack();
    }

    void OnKnightChanged(DragonKnightData dragonKnightData)
    {
        // Events for other users are ignored. The label shows spirit over the stamina cap, for
        // example spirit 5 with a derived cap of 20 gives "5/20".
        if (dragonKnightData != null && dragonKnightData.UserId == PlayerData.inst.uid)
        {
            DragonKnightLevelInfo levelInfo = ConfigManager.inst.DB_DragonKnightLevel.GetByLevel(dragonKnightData.Level);
            string path = "prop_dragon_knight_dungeon_stamina_base_value";
            int baseStamina = levelInfo.dungeonStamina;
            // The cap starts from the level table's dungeonStamina and is passed through the
            // knight's benefit calculation under the stamina property and calc keys.
            int currentStamina = dragonKnightData.GetFinalData(path, baseStamina, "calc_dragon_knight_dungeon_stamina");
            this.SpiritValue.text = string.Format("{0}/{1}", dragonKnightData.Spirit.ToString(), currentStamina);
        }
    }

    void OnDungeonChanged(DragonKnightDungeonData dungeonData)
    {
        if (dungeonData != null && dungeonData.UserId == PlayerData.inst.uid)
        {
            // A dungeon data change rebuilds the slot assignments and locks, and resets the player
            // HUD before health and MP are reloaded.
            this.InitiSkillBar();
            this.MyHUD.Reset();

            RoundPlayer roundPlayer = BattleManager.Instance.GetMyPlayer();
            if (roundPlayer != null)
            {
                // Health and MP are set from the dungeon's current attribute values, and only when
                // a battle player exists.
                roundPlayer.SetCurrentValue(DragonKnightAttibute.Type.Health, AttributeCalcHelper.Instance.GetCurrentAttibuteValueInDungen(DragonKnightAttibute.Type.Health, 0));
                roundPlayer.SetCurrentValue(DragonKnightAttibute.Type.MP, AttributeCalcHelper.Instance.GetCurrentAttibuteValueInDungen(DragonKnightAttibute.Type.MP, 0));
            }
        }
    }

    public void ShowBagAndItems()
    {
        this.BagButton.gameObject.SetActive(true);
        this.ItemButotn.gameObject.SetActive(true);
    }

    public void HideBagAndItems()
    {
        this.BagButton.gameObject.SetActive(false);
        this.ItemButotn.gameObject.SetActive(false);
    }

    public void ShowSpeedAndQuickBattle()
    {
        VIP_Level_Info privileges = PlayerData.inst.hostPlayer.VIPLevelInfo;
        bool vipActive = PlayerData.inst.hostPlayer.VIPActive;
        // The speed button appears if either speed-up privilege is present. Both buttons also need
        // VIP to be active.
        this.SpeedButton.gameObject.SetActive(vipActive && (privileges.ContainsPrivilege("dk_dungeon_speedup_2") || privileges.ContainsPrivilege("dk_dungeon_speedup_4")));
        this.QuickBattleButton.gameObject.SetActive(vipActive && privileges.ContainsPrivilege("dk_dungeon_skip"));
        // The table is repositioned so the remaining buttons close any gap left by a hidden one.
        this.Table.Reposition();
    }
    
    public void HideSpeedAndQuickBattle()
    {
        this.SpeedButton.gameObject.SetActive(false);
        this.QuickBattleButton.gameObject.SetActive(false);
        this.Table.Reposition();
    }

    void OnTalentSkillChanged()
    {
        this.m_Changed = true;
    }

    public void DecreaseCDTime()
    {
        // Each call lowers every slot's counter by one tick. Counters can fall below zero, and
        // they still count as ready because readiness is checked with <= 0.
        for (int i = 0; i < ASSIGNED_SKILL_COUNT; i++)
        {
            this.TalentSlots[i].DecreaseCDTime();
        }
    }

    void Update()
    {
        if (this.m_Changed)
        {
            // The flag is cleared first, so a burst of toggle changes within one frame leads to a
            // single round of requests.
            this.m_Changed = false;

            bool sent = false;

            for (int i = 0; i < ASSIGNED_SKILL_COUNT; ++i)
            {
                if (this.TalentSlots[i].IsActive && this.TalentSlots[i].IsNotCooling)
                {
                    this.TalentSlots[i].Blink();
                    // Each qualifying slot sends its own request, so two toggled, ready slots send
                    // two skill ids in the same frame. A slot that doesn't qualify stops blinking.
                    BattleManager.Instance.UserSkill(this.TalentSlots[i].TalentInfo.internalId);
                    AudioManager.Instance.PlaySound("sfx_ui_click", false);
                    sent = true;
                }
                else
                {
                    this.TalentSlots[i].Unblink();
                }
            }

            // use normal attack if none of the skill has been sent
            if (!sent)
            {
                BattleManager.Instance.UserSkill(0);
            }
        }

        // Alignment runs every frame whether or not a skill was sent.
        this.AlignScene();
    }

    void AlignScene()
    {
        if (!DragonKnightSystem.Instance.IsReady)
        {
            return;
        }

        var roomCamera = DragonKnightSystem.Instance.Controller.RoomHud.RoomCamera;
        var roomGround = DragonKnightSystem.Instance.Controller.RoomHud.RoomGroundTransform;
        
        if (roomCamera && roomGround && this.SceneCamera && this.ScenePivot)
        {
            // The ground point is projected to the screen by the room camera, and that screen
            // point is turned back into a world point by the HUD's scene camera.
            var screenPos = roomCamera.WorldToScreenPoint(roomGround.position);
            var posWorldPos = this.SceneCamera.ScreenToWorldPoint(screenPos);

            // A point one unit up in the ground's local space goes through the same mapping, so
            // the difference of the two gives the ground's up direction as seen on screen.
            var headUpPos = roomGround.TransformPoint(Vector3.up);
            var headUpScreenPos = roomCamera.WorldToScreenPoint(headUpPos);
            var headUpWorldPos = this.SceneCamera.ScreenToWorldPoint(headUpScreenPos);

            var up = headUpWorldPos - posWorldPos;
            // Zeroing z keeps the direction in the HUD plane before it is normalized.
            up.z = 0;
            up.Normalize();

            var forward = this.ScenePivot.forward;
            // Right is derived from the new up and the pivot's current forward, so the three axes
            // stay perpendicular.
            var right = Vector3.Cross(up, forward);
            this.ScenePivot.up = up;
            this.ScenePivot.forward = forward;
            this.ScenePivot.right = right;

            posWorldPos.z = 0;
            // The pivot sits at the projected ground point, flattened to z 0.
            this.ScenePivot.position = posWorldPos;
        }
    }

    void InitiSkillBar()
    {
        int skillCount = DragonKnightUtils.GetActiveSkillSlotCount();

        for (int i = 0; i < ASSIGNED_SKILL_COUNT; i++)
        {
            // Plain assignment rather than +=, so rebuilding the bar on every dungeon change never
            // stacks handlers.
            this.TalentSlots[i].OnChanged = this.OnTalentSkillChanged;
            // Slots below the derived count are unlocked. For example, a count of 2 unlocks slots
            // 0 and 1 and locks slot 2.
            this.TalentSlots[i].Unlock(i < skillCount);
        }

        // Assumes dungeon data exists for the local uid, because AssignedSkill is read without a
        // null check.
        DragonKnightDungeonData data = DBManager.inst.DB_DragonKnightDungeon.Get(PlayerData.inst.uid);
        var assignedSkill = data.AssignedSkill;

        for (int i = 0; i < ASSIGNED_SKILL_COUNT; i++)
        {
            // Assigned skill positions are 1-based, so slot i reads position i + 1.
            int id = assignedSkill.GetTalentSkill(i + 1);
            this.TalentSlots[i].SetData(id);
        }
    }

    public void PlayerNoSpiritVFX()
    {
        this.SpiritValue.color = Color.red;
        this.SpiritAnimation.Play();
        AnimationEventReceiver receiver = this.SpiritValue.GetComponent<AnimationEventReceiver>();
        // The end callback is assigned rather than added, so repeated calls keep a single handler
        // that restores the label's color.
        receiver.onAnimationEnd = this.OnAnimationEnd;
    }

    void OnAnimationEnd()
    {
        this.SpiritValue.color = Color.white;
    }

    public void EnableSkillBar()
    {
        int skillCount = DragonKnightUtils.GetActiveSkillSlotCount();

        for (int i = 0; i < ASSIGNED_SKILL_COUNT; i++)
        {
            // This only sets each slot's flag. The slot's own Update forces its toggle off on the
            // next frame while the flag is false.
            this.TalentSlots[i].SetEnable(true);
        }
    }

    public void DisableSkillBar()
    {
        int skillCount = DragonKnightUtils.GetActiveSkillSlotCount();

        for (int i = 0; i < ASSIGNED_SKILL_COUNT; i++)
        {
            this.TalentSlots[i].SetEnable(false);
        }
    }

    public void AddKillStackItem(int talentSkillId, System.Action callback)
    {
        var go = GameObject.Instantiate(this.KillStackItemPrefab);
        go.SetActive(true);
        go.transform.parent = this.KillStackGrid.transform;
        // The local transform is reset after reparenting so the new item sits at the grid origin
        // with unit scale and no rotation.
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        var item = go.GetComponent<KillStackItem>();
        item.SetData(talentSkillId);
        // The caller's callback is handed to the item, which reports through it when it is
        // destroyed.
        item.OnDestroy = callback;
    }

    public void TriggerCoolDownTimer(int talentSkillId)
    {
        // A skill id that isn't assigned to any slot makes this a no-op.
        var slot = this.FindSkillSlot(talentSkillId);
        if (slot != null)
        {
            slot.Trigger();
        }
    }

    public void OnInventoryBtnClick()
    {
        UIManager.inst.OpenPopup("DragonKnight/DragonKnightDungeonInventoryPopup");
    }

    public void OnTemporaryItemClicked()
    {
        UIManager.inst.OpenPopup("DungeonTemporaryItemsPopup");
    }

    DragonKnightTalentSkillSlot FindSkillSlot(int talentSkillId)
    {
        for (int i = 0; i < ASSIGNED_SKILL_COUNT; i++)
        {
            var slot = this.TalentSlots[i];
            // Empty slots are skipped. The first slot whose talent internalId matches is returned,
            // and null is returned if none match.
            if (slot != null && slot.TalentInfo != null && slot.TalentInfo.internalId == talentSkillId)
            {
                return slot;
            }
        }
        return null;
    }

    public void OnQuitBattle()
    {
        UIManager.inst.OpenPopup("DragonKnight/DragonKnightDungeonSettingPopup");
    }

    private void OnTap(TapGesture gesture)
    {
        Ray ray = this.SceneCamera.ScreenPointToRay(gesture.Position);
        RaycastHit raycastHit;
        // Only colliders on the DragonBattle layer are hit, and the ray length is unlimited.
        if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("DragonBattle")))
        {
            GuardEventReceiver receiver = raycastHit.collider.gameObject.GetComponentInChildren<GuardEventReceiver>();
            // The target only changes to a living player. Assumes the hit object has a
            // GuardEventReceiver in its children.
            if (receiver.Player.IsAlive)
            {
                BattleManager.Instance.ChangeTarget(receiver.Player.PlayerId);
            }
        }
    }
}
