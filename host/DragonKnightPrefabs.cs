// The prefabs of the dragon-knight mode: its controller's parts, the fighters' models, the skill effects and the battle HUD.
using UnityEngine;
using UI.DragonKnight;

public static partial class Program
{
	static void RegisterDragonKnightPrefabs()
	{
		Resources.RegisterFolder(DragonKnightUtils.VFX_PATH, typeof(SimpleVfx));
		foreach (string model in new[] { "goblin", "orc", "male", "female" })
		{
			RegisterDragonKnightFighter(DragonKnightUtils.NPC_PATH + model);
		}
		Prefab<RoomHud>(DragonKnightUtils.SYSTEM_PATH + "RoomHud").RoomCamera.transform.localPosition = DragonKnightCameraPlace;
		RegisterDragonKnightBattleHud();
		RegisterDragonKnightSkillSetting();

		DragonKnightDungeonEntryPopup entry = Prefab<DragonKnightDungeonEntryPopup>(UI.UIManager.POPUP_ROOT + "DragonKnight/DragonKnightDungeonEntryPopup");
		entry.m_RankItem.gameObject.SetActive(false);
		NamedButtons(entry, "EnterButton", "OnEnterPressed");
	}

	/// <summary>
	/// A fighter's model: its clips (the idle one loops; attack, spell and death carry the animation
	/// events their skill scripts hang actions on), the event receiver, the "Action" attach point,
	/// and a body-high collider on the DragonBattle layer that a tap meets.
	/// </summary>
	static void RegisterDragonKnightFighter(string path)
	{
		GameObject model = Resources.RegisterPrefab(path, typeof(Animation), typeof(GuardEventReceiver), typeof(BoxCollider));
		model.layer = LayerMask.NameToLayer("DragonBattle");
		BoxCollider body = model.GetComponent<BoxCollider>();
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(1, 2, 1);
		Resources.AddPart(model, "Action");
		Animation animation = model.GetComponent<Animation>();
		animation.AddClip(DragonKnightClip("Idle", 1f, WrapMode.Loop), "Idle");
		animation.AddClip(DragonKnightClip("Attack", 1f, WrapMode.Once, 0.5f, GuardEventType.Hit), "Attack");
		animation.AddClip(DragonKnightClip("Spell", 1f, WrapMode.Once, 0.1f, GuardEventType.Start, 0.5f, GuardEventType.Hit, 0.9f, GuardEventType.End), "Spell");
		animation.AddClip(DragonKnightClip("UnderAttack", 0.5f, WrapMode.Once), "UnderAttack");
		animation.AddClip(DragonKnightClip("Death", 1f, WrapMode.Once, 0f, GuardEventType.Start), "Death");
	}

	/// <summary>
	/// A clip of that length whose events (pairs of time and event type) call OnAnimation.
	/// </summary>
	static AnimationClip DragonKnightClip(string name, float length, WrapMode wrapMode, params object[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = wrapMode };
		for (int i = 0; i < events.Length; i += 2)
		{
			clip.AddEvent(new AnimationEvent { time = (float)events[i], functionName = "OnAnimation", intParameter = (int)(GuardEventType)events[i + 1] });
		}
		return clip;
	}

	/// <summary>
	/// The place of the room's camera in its prefab and of the battle HUD's scene camera in its own,
	/// back from the room's ground and looking at it. The dungeon puts both prefabs at its root, so
	/// the scene camera maps a tap to the fighter that the room's camera shows there.
	/// </summary>
	static readonly Vector3 DragonKnightCameraPlace = new Vector3(2, 1, -10);

	/// <summary>
	/// The battle HUD: three skill slots whose toggles report a change, the kill-stack item, the
	/// knight's health and mana bars, the spirit label whose blink ends in its animation-end event,
	/// the scene camera, and the buttons' handlers.
	/// </summary>
	static void RegisterDragonKnightBattleHud()
	{
		DragonKnightBattleHud hud = Prefab<DragonKnightBattleHud>(DragonKnightUtils.SYSTEM_PATH + "DragonKnightBattleHud");
		hud.SceneCamera.transform.localPosition = DragonKnightCameraPlace;
		hud.TalentSlots = new DragonKnightTalentSkillSlot[3];
		for (int i = 0; i < hud.TalentSlots.Length; i++)
		{
			DragonKnightTalentSkillSlot slot = Part<DragonKnightTalentSkillSlot>(hud.Table, "TalentSlot" + (i + 1));
			slot.m_Toggle.onChange.Add(new EventDelegate(slot, "OnValueChanged"));
			hud.TalentSlots[i] = slot;
		}
		hud.KillStackItemPrefab = Resources.RegisterPrefab(DragonKnightUtils.SYSTEM_PATH + "KillStackItem", typeof(KillStackItem));
		Object.DestroyImmediate(hud.MyHUD.gameObject);
		hud.MyHUD = Part<MyPlayerHUD>(hud, "MyHUD");
		Object.DestroyImmediate(hud.SpiritAnimation.gameObject);
		Resources.AddToPrefab(hud.SpiritValue.gameObject, typeof(Animation), typeof(AnimationEventReceiver));
		hud.SpiritAnimation = hud.SpiritValue.GetComponent<Animation>();
		AnimationClip blink = new AnimationClip { name = "SpiritBlink", length = 0.5f };
		blink.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnAnimationEnd" });
		hud.SpiritAnimation.clip = blink;
		OnClick(hud.BagButton, hud, "OnInventoryBtnClick");
		OnClick(hud.ItemButotn, hud, "OnTemporaryItemClicked");
		OnClick(hud.QuickBattleButton, hud, "OnSkip");
		NamedButtons(hud, "QuitButton", "OnQuitBattle");
	}

	/// <summary>
	/// The skill slots' screen: the bag, the battle slots AssignedSkill_1 to 3 (each the container
	/// of a drop surface and of its skill's drag item) and a row of the skill list whose copy is dragged.
	/// </summary>
	static void RegisterDragonKnightSkillSetting()
	{
		GameObject screen = Resources.RegisterPrefab(DragonKnightUtils.SYSTEM_PATH + "DragonKnightSkillSetting");
		Resources.AddPart(Resources.AddPart(screen, "Bag"), "Surface");
		for (int i = 1; i <= 3; i++)
		{
			GameObject slot = Resources.AddPart(screen, "AssignedSkill_" + i, typeof(UIDragDropContainer));
			Resources.AddPart(slot, "Surface");
			Resources.AddPart(slot, "Item", typeof(DragonKnightDragDropItem));
		}
		Resources.AddPart(Resources.AddPart(screen, "Skill", typeof(DragonKnightSkillSettingItemRenderer)), "Item", typeof(DragonKnightDragDropItem)).GetComponent<DragonKnightDragDropItem>().cloneOnDrag = true;
	}
}
