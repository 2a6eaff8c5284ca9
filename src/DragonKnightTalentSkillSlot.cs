/*
 * Manages one talent skill slot: its icon, lock and highlight, a turn-based cooldown counter, and
 * a toggle that marks the skill for use. SetData assigns the talent and clears the cooldown.
 * Trigger starts the cooldown, and DecreaseCDTime counts it down one tick per call. Every frame,
 * Update derives the toggle's enabled state, the cooldown label, the mask fill and a ready VFX
 * from the cooldown, the player's mana and the lock. Toggle changes reach the owner through
 * OnChanged.
 */
using System;
using System.Linq;
using KingdomUtils;
using UI;
using UnityEngine;

public class DragonKnightTalentSkillSlot : MonoBehaviour 
{
    private const string VFX_PATH = "Prefab/DragonKnight/Objects/VFX/fx_cool_down";

	public UITexture m_ItemIcon;
    public UISprite m_Lock;
    public UISprite m_Highlight;
	public UIToggle m_Toggle;
    public UILabel m_CoolDown;
    public SpriteRenderer m_Mask;
    public Action OnChanged;

    private DragonKnightTalentInfo m_TalentInfo;
	private int m_CDTime;
    private bool m_Unlock = false;
    private bool m_Active = false;
    private TweenAlpha m_TweenAlpha;
    private bool m_LastCanUse = true;

    private bool m_Enable = true;

	void Start () 
	{
        // Reapplies whatever lock state was set before Start ran, and starts the slot untoggled
        // with no highlight.
        this.Unlock(this.m_Unlock);
		this.m_Toggle.Set(false);
        this.RemoveTweenAlpha();
	}

    public DragonKnightTalentInfo TalentInfo
    {
        get
        {
            return this.m_TalentInfo;
        }
    }

    public void SetEnable(bool enable)
    {
        m_Enable = enable;
    }

    public void SetData(int talentSkillId)
    {
        this.m_TalentInfo = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(talentSkillId);

        if (m_TalentInfo != null)
        {
            BuilderFactory.Instance.HandyBuild(m_ItemIcon, m_TalentInfo.imagePath);
        }
        else
        {
            BuilderFactory.Instance.Release(m_ItemIcon);
        }
		// An empty slot cannot be toggled. Resetting m_LastCanUse to true stops the ready VFX from
		// firing just because a new skill was assigned.
		this.m_Toggle.enabled = !this.IsEmpty;
        this.m_Mask.material.SetFloat("_Percentage", 0.0f);
        this.m_CDTime = 0;
        this.m_CoolDown.text = string.Empty;
        this.m_LastCanUse = true;
    }

    public void Blink()
    {
        // The highlight pulses between alpha 0 and 1 in a half-second ping-pong until
        // RemoveTweenAlpha destroys the tween.
        this.m_TweenAlpha = UITweener.Begin<TweenAlpha>(this.m_Highlight.gameObject, 0.5f);
        this.m_TweenAlpha.from = 0.0f;
        this.m_TweenAlpha.to = 1.0f;
        this.m_TweenAlpha.duration = 0.5f;
        this.m_TweenAlpha.style = UITweener.Style.PingPong;
    }

    public void Unblink()
    {
        this.RemoveTweenAlpha();
    }

    public bool IsEmpty
    {
        get
        {
            return this.m_TalentInfo == null;
        }
    }

    public bool IsActive
    {
        get
        {
            return !this.IsEmpty && this.m_Toggle.value;
        }
    }

    public void Unlock(bool unlock)
    {
        this.m_Unlock = unlock;
        // The toggle works only when a skill is assigned and the slot is unlocked, and the lock
        // sprite shows whenever the slot is locked.
        this.m_Toggle.enabled = !this.IsEmpty && unlock;
        this.m_Lock.gameObject.SetActive(!unlock);
    }

    public void Trigger()
    {
        // Requires an assigned talent. The counter is set to the talent's cdTime, and the toggle
        // is cleared so the skill is not sent again.
        this.m_CDTime = this.m_TalentInfo.cdTime;
        this.m_Toggle.Set(false);
        this.RemoveTweenAlpha();
    }

	public bool IsNotCooling
	{
        get
        {
		    bool timeReady = this.m_CDTime <= 0;
            bool noCooldown = this.m_TalentInfo.cdTime == 0;
            // A talent with cdTime 0 always counts as ready, whatever the counter holds. Requires
            // an assigned talent.
            return timeReady || noCooldown;
        }
	}

    public void OnValueChanged()
    {
        if (this.OnChanged != null)
        {
            this.OnChanged();
        }
    }

    public void OnClick()
    {
        Room room = DragonKnightSystem.Instance.RoomManager.CurrentRoom;

        // The detail popup opens only outside combat, meaning there is no room or the room has no
        // boss, monsters or player, and only when a skill is assigned.
        if ((room == null || !room.ContainsBoss() && !room.ContainsMonsters() && !room.ContainsPlayer()) && m_TalentInfo != null)
        {
            DragonKnightTalentSkillDetailPopup.Parameter parm = new DragonKnightTalentSkillDetailPopup.Parameter();
            parm.talentInfo = m_TalentInfo;
            UIManager.inst.OpenPopup("DragonKnight/DragonKnightTalentSkillDetailPopup", parm);
        }
    }

    public void DecreaseCDTime()
    {
        this.m_CDTime--;
    }

	void Update () 
	{
        // While disabled, the toggle is forced off every frame, so the owner's Update sends no
        // skill from this slot.
        if (!m_Enable)
        {
            m_Toggle.enabled = false;
            m_Toggle.Set(false);
            this.RemoveTweenAlpha();
            return;
        }

		RoundPlayer roundPlayer = BattleManager.Instance.GetMyPlayer();

        // Not in battle

        if (roundPlayer == null )
        {
            return;
        }
        // No skill
        if (this.m_TalentInfo == null)
        {
            return;
        } 
        
        bool timeIsReady = this.m_CDTime <= 0;
        bool noCooldown = this.m_TalentInfo.cdTime == 0;

        bool manaIsEnough = roundPlayer.Mana >= this.m_TalentInfo.manaCost;
        bool canUse = timeIsReady && manaIsEnough;

        this.m_Toggle.enabled = canUse && this.m_Unlock;
        // The cooldown label is shown only when there is enough mana. It stays blank once the
        // counter reaches zero or below, or when the talent has no cooldown.
        this.m_CoolDown.gameObject.SetActive(manaIsEnough);
		this.m_CoolDown.text = timeIsReady || noCooldown ? string.Empty : this.m_CDTime.ToString();

		// set the mask
		float progress = (float)this.m_CDTime / this.m_TalentInfo.cdTime;
        this.m_Mask.gameObject.SetActive(!noCooldown);
        this.m_Mask.material.SetFloat("_Percentage", Mathf.Clamp01(progress));

		// set the vfx
        if (!this.m_LastCanUse && canUse && this.m_Toggle.enabled)
        {
            VfxManager.Instance.CreateAndPlay(VFX_PATH, this.m_ItemIcon.transform);
        }

        this.m_LastCanUse = canUse;
	}

    private void RemoveTweenAlpha()
    {
        // Destroying the tween alone would leave the highlight half faded, so its alpha is also
        // set back to 0.
        if (this.m_TweenAlpha)
        {
            GameObject.Destroy(this.m_TweenAlpha);
            this.m_TweenAlpha = null;
            this.m_Highlight.alpha = 0.0f;
        }
    }
}
