using System.Collections;
using System.Collections.Generic;
using System.IO;
using DB;
using UnityEngine;
using Xunit;

public class DragonKnightBattleTests : SceneTest
{
	const string Objects = "Prefab/DragonKnight/Objects/";

	public DragonKnightBattleTests()
	{
		ConfigManager.inst.ClearData();
		ConfigManager.inst.Init();
		AssetManager.Instance.ClearTempData();
		BattleManager.Instance.Setup(new List<RoundPlayer>());
		PlayerData.inst.uid = 10001;
		DBManager.inst.UpdateDatas(new Hashtable
		{
			{ "dragon_knight", new ArrayList { Knight(10001, 0, 50), Knight(10002, 1, 80) } },
			{ "dragon_knight_dungeon", new ArrayList { new Hashtable { { "uid", 10001 }, { "level_id", 5001 }, { "current_level", 3 },
				{ "health", 700 }, { "mana", 40 }, { "skills", new Hashtable { { "1", 4001 }, { "2", 4002 } } } } } },
		}, null);
	}

	static Hashtable Knight(long uid, int gender, int speed)
	{
		return new Hashtable { { "uid", uid }, { "level", 2 }, { "spirit", 7 }, { "gender", gender },
			{ "attributes", new Hashtable { { "Health", 1000 }, { "MP", 100 }, { "Damge", 60 }, { "Defense", 20 }, { "Speed", speed } } } };
	}

	protected static List<long> Ids(List<RoundPlayer> players)
	{
		return players.ConvertAll(p => p.PlayerId);
	}

	/// <summary>
	/// A monster with its model: the animation, the event receiver and the "Action" attach point.
	/// </summary>
	protected static RoundPlayerEvil Monster(long id, int health)
	{
		RoundPlayerEvil monster = new RoundPlayerEvil { PlayerId = id, Model = "goblin", Health = health, Damge = 20, Defense = 5, Mana = 100 };
		monster.Init();
		GameObject model = new GameObject("goblin");
		new GameObject("Action").transform.SetParent(model.transform, false);
		monster.Animation = model.AddComponent<Animation>();
		monster.Receiver = model.AddComponent<GuardEventReceiver>();
		monster.Receiver.Player = monster;
		return monster;
	}

	protected static RoundPlayerMoral Me()
	{
		RoundPlayerMoral me = new RoundPlayerMoral { PlayerId = 1, Health = 500, Damge = 50, Mana = 100 };
		me.Init();
		return me;
	}

	protected static DragonKnightController Dungeon()
	{
		DragonKnightSystem.Instance.Setup();
		DragonKnightSystem.Instance.Show();
		DragonKnightController controller = DragonKnightSystem.Instance.Controller;
		controller.RoomHud = controller.gameObject.AddComponent<RoomHud>();
		controller.RoomHud.RoomCamera = new GameObject("RoomCamera").AddComponent<Camera>();
		controller.BattleAudio = controller.gameObject.AddComponent<BattleAudio>();
		controller.BattleScene = new GameObject("BattleScene").transform;
		return controller;
	}

	/// <summary>
	/// The battle HUD as its prefab is: three skill slots, the kill-stack item, the label's
	/// animation-end receiver and the buttons' handlers.
	/// </summary>
	protected static DragonKnightBattleHud Hud()
	{
		DragonKnightBattleHud hud = Make<DragonKnightBattleHud>();
		hud.TalentSlots = new[] { Slot(), Slot(), Slot() };
		hud.KillStackItemPrefab = (GameObject)Resources.Load("Test/KillStackItem");
		hud.SpiritValue.gameObject.AddComponent<AnimationEventReceiver>();
		hud.BagButton.onClick.Add(new EventDelegate(hud.OnInventoryBtnClick));
		hud.ItemButotn.onClick.Add(new EventDelegate(hud.OnTemporaryItemClicked));
		hud.QuickBattleButton.onClick.Add(new EventDelegate(hud.OnSkip));
		DragonKnightSystem.Instance.Controller.BattleHud = hud;
		return hud;
	}

	static DragonKnightTalentSkillSlot Slot()
	{
		DragonKnightTalentSkillSlot slot = Make<DragonKnightTalentSkillSlot>();
		slot.m_Toggle.onChange.Add(new EventDelegate(slot.OnValueChanged));
		return slot;
	}

	protected static T Make<T>() where T : Component
	{
		return ((GameObject)Object.Instantiate(Resources.Load("Test/" + typeof(T).Name))).GetComponent<T>();
	}

	static string Key(RoundPlayer player)
	{
		return player.StateMacine.CurrentState.Key;
	}

	[Fact]
	public void DungeonPvpAndPracticeLineUpsComeInTurnOrder()
	{
		// Floor 3 of a floor-1 dungeon scales the monsters by 1.25^2: the orc's speed 60 gives 94,
		// the goblin's 30 gives 47, around the knight's 50.
		List<RoundPlayer> dungeon = new RoundPlayerCreater().CreateData(6001);
		Assert.Equal(new long[] { 3, 1, 2 }, Ids(dungeon));
		RoundPlayer me = dungeon[1];
		Assert.IsType<RoundPlayerMoral>(me);
		Assert.Equal("male", me.Model);
		Assert.Equal(new[] { 700, 1000, 40, 100 }, new[] { me.Health, me.HealthMax, me.Mana, me.ManaMax });
		Assert.Equal("goblin", dungeon[2].Model);
		Assert.Equal(new[] { 157, 157, 32 }, new[] { dungeon[2].Health, dungeon[2].HealthMax, dungeon[2].Damge });

		// PVP: the faster rival first; the knight starts full; the rival casts what its mana pays.
		List<RoundPlayer> pvp = new RoundPlayerCreater().CreateData(new List<long> { 10002 }, new List<List<int>> { new List<int> { 4001 } });
		Assert.Equal(new long[] { 2, 1 }, Ids(pvp));
		Assert.Equal("female", pvp[0].Model);
		Assert.Equal(1000, pvp[1].Health);
		Assert.Equal(4001, pvp[0].ChooseSkill());
		pvp[0].Mana = 10;
		Assert.Equal(0, pvp[0].ChooseSkill());

		List<RoundPlayer> practice = new RoundPlayerCreater().CreateFakeData();
		Assert.Equal(new long[] { 0, 2, 3, 4 }, Ids(practice));
		Assert.All(practice.GetRange(1, 3), p => Assert.Contains(p.Health, new[] { 200, 400 }));
	}

	[Fact]
	public void SmallRoundGivesHitsWithReboundOrOneSkillCast()
	{
		RoundPlayer me = Me();
		me.MagicDamge = 10;
		RoundPlayer enemy = new RoundPlayerEvil { Health = 200, Defense = 10, Rebund = 3 };
		enemy.Init();
		List<RoundResult> results = new SmallRoundResultCreater().CreateSmallRoundResults(me, new List<RoundPlayer> { enemy });
		Assert.Equal(2, results.Count);
		Assert.Equal(RoundResult.ResultType.NormalDamage, results[0].Type);
		Assert.Equal(-40, results[0].Value);
		Assert.Same(me, results[1].Target);
		Assert.Equal(RoundResult.ResultType.Rebound, results[1].Type);
		Assert.Equal(new[] { 160, 497 }, new[] { enemy.Health, me.Health });

		// Fireball: 40 and the magic damage, for 30 mana, without rebound.
		me.SkillId = 4001;
		RoundResult spell = Assert.Single(new SmallRoundResultCreater().CreateSmallRoundResults(me, new List<RoundPlayer> { enemy }));
		Assert.Equal(RoundResult.ResultType.SpellDamage, spell.Type);
		Assert.Equal(new[] { -50, 110, 70, 497 }, new[] { spell.Value, enemy.Health, me.Mana, me.Health });

		// A heal on oneself stops at the maximum; a weak hit still takes 1.
		me.SkillId = 4002;
		Assert.Equal(RoundResult.ResultType.Enhance, Assert.Single(new SmallRoundResultCreater().CreateSmallRoundResults(me, new List<RoundPlayer> { me })).Type);
		Assert.Equal(500, me.Health);
		enemy.Damge = 1;
		me.Defense = 5;
		Assert.Equal(-1, new SmallRoundResultCreater().CreateSmallRoundResults(enemy, new List<RoundPlayer> { me })[0].Value);
	}

	[Fact]
	public void SkillScriptsBecomeStagesAndActionsThatTheReceiverRuns()
	{
		GameObject model = Monster(2, 100).Animation.gameObject;
		GameObject action = model.transform.Find("Action").gameObject;
		GuardSkill skill = GuardSkillParser.Parse(model, Resources.Load<TextAsset>(Objects + "NPCSKills/dk_skill_fireball"));
		Assert.Equal("Spell", skill.Take);
		Assert.Equal(new[] { GuardEventType.Start, GuardEventType.Hit, GuardEventType.End }, skill.EventDataList.ConvertAll(e => e.EventType));
		GuardActionVFX vfx = (GuardActionVFX)skill.EventDataList[0].Actions["VFX"];
		Assert.Same(action, vfx.AttachPoint);
		Assert.Equal(new Vector3(0, 1, 0), vfx.Position);
		Assert.IsType<GuardActionSpellEnd>(skill.EventDataList[2].Actions["SpellEnd"]);
		Dictionary<string, GuardAction> actions = GuardEventDataParser.ParseActions(model, Resources.Load<TextAsset>(Objects + "Skills/dk_skill_fireball"));
		Assert.Equal(new[] { "VFX", "SFX" }, actions.Keys);

		// The receiver runs the actions of the event the clip reports.
		Resources.RegisterPrefab(Objects + "VFX/fx_fireball", typeof(SimpleVfx));
		GuardEventReceiver receiver = model.GetComponent<GuardEventReceiver>();
		skill.EventDataList.ForEach(receiver.SetEventData);
		model.SendMessage("OnAnimation", GuardEventType.Start);
		Assert.Equal(new Vector3(0, 1, 0), action.GetComponentInChildren<SimpleVfx>().transform.localPosition);
		model.SendMessage("OnAnimation", GuardEventType.Hit);
		Assert.Equal(Objects + "SFX/dk_skill_fireball", AudioManager.Instance.LastSound);
		model.SendMessage("OnAnimation", GuardEventType.Unknown);
		Resources.Unregister(Objects + "VFX/fx_fireball");

		// What is no script: no asset, no take, no stages; an unknown event; no action list.
		Assert.Null(GuardSkillParser.Parse(model, null));
		Assert.Null(GuardSkillParser.Parse(model, new TextAsset("{\"Stages\": []}")));
		Assert.Null(GuardSkillParser.Parse(model, new TextAsset("{\"Take\": \"Spell\"}")));
		GuardSkill odd = GuardSkillParser.Parse(model, new TextAsset("{\"Take\": \"Spell\", \"Stages\": [1, {\"Event\": \"Jump\"}]}"));
		Assert.Equal(GuardEventType.Unknown, Assert.Single(odd.EventDataList).EventType);
		Assert.Null(GuardEventDataParser.ParseActions(model, "[]"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void FightersGoFromStateToStateAsTheBattleRuns()
	{
		Resources.RegisterPrefab(Objects + "VFX/fx_blade_trail", typeof(SimpleVfx));
		Dungeon();
		RoundPlayerMoral me = Me();
		RoundPlayerEvil goblin = Monster(2, 60);
		BattleManager.Instance.Setup(new List<RoundPlayer> { me, goblin });
		Assert.True(goblin.Animation.IsPlaying("Idle"));
		BattleManager.Instance.Start();
		Assert.Same(me, BattleManager.Instance.Trigger);

		// The knight's attack lands at once: 50 less 5 defense.
		BattleManager.Instance.AutoAttack();
		Assert.Equal(Objects + "SFX/dragon_knight_standard_atk_1", AudioManager.Instance.LastSound);
		Assert.NotNull(goblin.Animation.transform.Find("Action").GetComponentInChildren<SimpleVfx>());
		Assert.Equal("guard_idle", Key(me));
		Assert.Equal("guard_under_attack", Key(goblin));
		Assert.True(goblin.Animation.IsPlaying("UnderAttack"));
		Assert.Equal(15, goblin.Health);
		Frames(2);
		Assert.Equal("guard_under_attack", Key(goblin));
		goblin.Animation.Stop();
		Frames(2);

		// Its turn: the attack clip of its script, whose hit event hurts the knight.
		Assert.Same(goblin, BattleManager.Instance.Trigger);
		Assert.Equal("guard_attack", Key(goblin));
		Assert.True(goblin.Animation.IsPlaying("Attack"));
		goblin.Animation.gameObject.SendMessage("OnAnimation", GuardEventType.Hit);
		Assert.Equal("guard_under_attack", Key(me));
		Assert.Equal(480, me.Health);
		goblin.Animation.Stop();
		Frames(2);
		Assert.Equal("guard_idle", Key(goblin));
		Assert.Same(goblin, BattleManager.Instance.Trigger);
		Frames(31);
		Assert.Equal("guard_idle", Key(me));
		Assert.Same(me, BattleManager.Instance.Trigger);

		// The second hit kills it: death clip, then death end, and the battle is over.
		BattleManager.Instance.AutoAttack();
		Assert.Equal("guard_death", Key(goblin));
		Assert.True(goblin.Animation.IsPlaying("Death"));
		goblin.Animation.Stop();
		Frames(2);
		Assert.Equal("guard_death_end", Key(goblin));
		Assert.Null(BattleManager.Instance.Trigger);

		// A spell clip and an enhance end in idle; a knight out of health dies.
		goblin.Health = 10;
		goblin.SkillId = 4001;
		goblin.StateMacine.SetState("guard_spell");
		Assert.True(goblin.Animation.IsPlaying("Spell"));
		goblin.Animation.Stop();
		goblin.StateMacine.Process();
		Assert.Equal("guard_idle", Key(goblin));
		goblin.Animation.Stop();
		goblin.StateMacine.SetState("guard_enhance");
		goblin.StateMacine.Process();
		Assert.Equal("guard_idle", Key(goblin));
		me.Health = 0;
		me.StateMacine.SetState("guard_under_attack");
		Frames(31);
		Assert.Equal("guard_death", Key(me));
		Resources.Unregister(Objects + "VFX/fx_blade_trail");
	}

	[Fact]
	public void KnightSkillsLandWhenTheirKillStackItemLeaves()
	{
		Dungeon();
		DragonKnightBattleHud hud = Hud();
		DragonKnightSystem.Instance.RoomManager.CurrentRoom = new KingdomUtils.Room { MonsterGroupId = 6001 };
		RoundPlayerMoral me = Me();
		RoundPlayerEvil goblin = Monster(2, 100);
		BattleManager.Instance.Setup(new List<RoundPlayer> { me, goblin });
		BattleManager.Instance.Start();
		Frames(1);
		BattleManager.Instance.UserSkill(4001);
		BattleManager.Instance.AutoAttack();
		Assert.Equal(Objects + "SFX/dragon_knight_activate_skill", AudioManager.Instance.LastSound);
		Assert.Equal("guard_spell", Key(me));
		Assert.Equal("guard_idle", Key(goblin));
		Frames(16);
		Assert.Empty(hud.KillStackGrid.GetComponentsInChildren<KillStackItem>());
		Assert.Equal(Objects + "SFX/dk_skill_fireball", AudioManager.Instance.LastSound);
		Assert.Equal("guard_idle", Key(me));
		Assert.Equal("guard_under_attack", Key(goblin));
		Assert.Equal(60, goblin.Health);
		goblin.Animation.Stop();
		Frames(2);
		goblin.Animation.gameObject.SendMessage("OnAnimation", GuardEventType.Hit);
		goblin.Animation.Stop();
		Frames(32);
		Assert.Same(me, BattleManager.Instance.Trigger);

		// A heal: the knight enhances for a second, then the goblin's turn comes.
		BattleManager.Instance.UserSkill(4002);
		BattleManager.Instance.AutoAttack();
		Frames(16);
		Assert.Equal(new[] { 500, 50 }, new[] { me.Health, me.Mana });
		Assert.Equal(Objects + "SFX/dk_skill_heal", AudioManager.Instance.LastSound);
		Assert.Same(me, BattleManager.Instance.Trigger);
		Frames(31);
		Assert.Same(goblin, BattleManager.Instance.Trigger);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BattleHudShowsSpiritSkillsCooldownsAndRunsItsButtonsAndTaps()
	{
		DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 10001 }, { "vip_level", 1 }, { "vip_end_time", 2000000000 } } } } }, null);
		Dungeon();
		DragonKnightBattleHud hud = Hud();
		RoundPlayerMoral me = Me();
		RoundPlayerEvil first = Monster(2, 100);
		RoundPlayerEvil second = Monster(3, 100);
		BattleManager.Instance.Setup(new List<RoundPlayer> { me, first, second });
		BattleManager.Instance.Start();
		Frames(1);

		// Spirit against the level's cap, which the knight's benefits raise.
		Assert.Equal("7/12", hud.SpiritValue.text);
		DBManager.inst.UpdateDatas(new Hashtable { { "dragon_knight", new ArrayList { new Hashtable { { "uid", 10001 }, { "spirit", 3 },
			{ "benefits", new Hashtable { { "dk85", 0.5 } } } } } } }, null);
		Assert.Equal("3/18", hud.SpiritValue.text);
		hud.PlayerNoSpiritVFX();
		Assert.Equal(Color.red, hud.SpiritValue.color);
		hud.SpiritValue.gameObject.SendMessage("OnAnimationEnd");
		Assert.Equal(Color.white, hud.SpiritValue.color);

		// Two open slots hold the run's skills; the third is locked.
		DragonKnightTalentSkillSlot[] slots = hud.TalentSlots;
		Assert.Equal(new[] { 4001, 4002 }, new[] { slots[0].TalentInfo.internalId, slots[1].TalentInfo.internalId });
		Assert.True(slots[2].IsEmpty);
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(slots, s => s.m_Lock.gameObject.activeSelf));

		// A tapped skill is cast on the knight's turn and cools down for its two turns.
		UICamera.Notify(slots[0].m_Toggle.gameObject, "OnClick", null);
		Frames(1);
		hud.QuickBattleButton.Click();
		Assert.Equal("guard_spell", Key(me));
		Assert.Single(hud.KillStackGrid.GetComponentsInChildren<KillStackItem>());
		Frames(1);
		Assert.Equal("2", slots[0].m_CoolDown.text);
		Assert.Equal(1f, slots[0].m_Mask.material.GetFloat("_Percentage"));
		Assert.False(slots[0].m_Toggle.enabled);
		hud.DecreaseCDTime();
		Frames(1);
		Assert.Equal(0.5f, slots[0].m_Mask.material.GetFloat("_Percentage"));
		hud.DecreaseCDTime();
		Frames(1);
		Assert.Equal("", slots[0].m_CoolDown.text);
		Assert.True(slots[0].m_Toggle.enabled);
		Assert.NotNull(slots[0].m_ItemIcon.transform.Find("fx_cool_down(Clone)"));

		// A new run's skills rebuild the bar and the knight's health.
		DBManager.inst.UpdateDatas(new Hashtable { { "dragon_knight_dungeon", new ArrayList { new Hashtable { { "uid", 10001 }, { "health", 300 },
			{ "skills", new Hashtable { { "1", 4002 } } } } } } }, null);
		Assert.Equal(4002, slots[0].TalentInfo.internalId);
		Assert.True(slots[1].IsEmpty);
		Assert.Equal(300, me.Health);

		// A tap on an enemy's body makes it the target.
		foreach (RoundPlayer enemy in new[] { first, second })
		{
			enemy.Animation.gameObject.layer = LayerMask.NameToLayer("DragonBattle");
			enemy.Animation.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		}
		first.Animation.transform.position = new Vector3(-5, 0, 10);
		second.Animation.transform.position = new Vector3(0, 0, 10);
		hud.gameObject.SendMessage("OnTap", new TapGesture { Position = new Vector2(Screen.width / 2, Screen.height / 2) });
		Assert.Equal(3, BattleManager.Instance.TargetId);

		// Speed and quick battle follow the VIP privileges while VIP runs; bag, items and the
		// settings open their popups; a slot shows its skill's details out of battle only.
		hud.ShowSpeedAndQuickBattle();
		Assert.Equal(new[] { true, false }, new[] { hud.SpeedButton.gameObject.activeSelf, hud.QuickBattleButton.gameObject.activeSelf });
		DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 10001 }, { "vip_level", 2 } } } } }, null);
		hud.ShowSpeedAndQuickBattle();
		Assert.True(hud.QuickBattleButton.gameObject.activeSelf);
		DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 10001 }, { "vip_end_time", 1 } } } } }, null);
		hud.ShowSpeedAndQuickBattle();
		Assert.False(hud.SpeedButton.gameObject.activeSelf);
		hud.HideBagAndItems();
		Assert.False(hud.BagButton.gameObject.activeSelf);
		hud.ShowBagAndItems();
		hud.BagButton.Click();
		hud.ItemButotn.Click();
		hud.OnQuitBattle();
		DragonKnightSystem.Instance.RoomManager.CurrentRoom = new KingdomUtils.Room();
		UICamera.Notify(slots[0].gameObject, "OnClick", null);
		DragonKnightSystem.Instance.RoomManager.CurrentRoom.MonsterGroupId = 6001;
		UICamera.Notify(slots[0].gameObject, "OnClick", null);
		Assert.Equal(new[] { "DragonKnightDungeonInventoryPopup", "DungeonTemporaryItemsPopup", "DragonKnightDungeonSettingPopup", "DragonKnightTalentSkillDetailPopup" },
			UI.UIManager.inst.OpenPopups.ConvertAll(p => p.name));
	}

	static DragonKnightDragDropItem Item(Transform parent)
	{
		DragonKnightDragDropItem item = new GameObject("Item").AddComponent<DragonKnightDragDropItem>();
		item.transform.SetParent(parent, false);
		item.m_Texture = new GameObject("Icon").AddComponent<UITexture>();
		item.m_Texture.transform.SetParent(item.transform, false);
		return item;
	}

	static Dictionary<string, int> Drop(DragonKnightDragDropItem item, Transform slot)
	{
		int sent = GameServer.Instance.Received.Count;
		item.StartDragging();
		item.StopDragging(slot.Find("Surface").gameObject);
		Frames(1);
		return GameServer.Instance.Received.Count == sent ? null : GameServer.Instance.Received[sent].Value["skills"].ToObject<Dictionary<string, int>>();
	}

	[Fact]
	public void DraggingASkillOntoASlotMovesOrSwapsItAndSavesTheLayout()
	{
		Transform[] slots = new Transform[4];
		for (int i = 0; i <= 3; i++)
		{
			slots[i] = new GameObject(i == 0 ? "Bag" : "AssignedSkill_" + i).transform;
			new GameObject("Surface").transform.SetParent(slots[i], false);
		}
		DragonKnightDragDropItem first = Item(slots[1]);
		DragonKnightDragDropItem second = Item(slots[2]);

		// Slot 1's fireball onto the empty slot 3 moves it; the saved layout comes back to the run.
		Assert.Equal(new Dictionary<string, int> { { "2", 4002 }, { "3", 4001 } }, Drop(first, slots[3]));
		Assert.Same(slots[3].Find("Surface"), first.transform.parent);
		Assert.Equal("sfx_city_dragon_skill_assign", AudioManager.Instance.LastSound);
		Assert.Equal(4001, DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData().AssignedSkill.GetTalentSkill(3));
		Assert.Equal(new Dictionary<string, int> { { "2", 4001 }, { "3", 4002 } }, Drop(second, slots[3]));

		// From the skill list a copy is dragged; its skill leaves its old slot.
		Transform list = new GameObject("Skill").AddComponent<DragonKnightSkillSettingItemRenderer>().transform;
		list.GetComponent<DragonKnightSkillSettingItemRenderer>().TalentInfo = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(4001);
		DragonKnightDragDropItem listed = Item(list);
		listed.cloneOnDrag = true;
		Assert.Equal(new Dictionary<string, int> { { "1", 4001 }, { "3", 4002 } }, Drop(listed, slots[1]));
		Assert.Same(listed.transform.parent, list);
		Assert.NotNull(slots[1].Find("Surface/Item(Clone)"));

		// A drop off the slots sends nothing and puts the item back; a refused save hides the copy's image.
		Assert.Null(Drop(second, slots[0]));
		Assert.Same(slots[3].Find("Surface"), second.transform.parent);
		GameServer.Instance.Table("dragon_knight_dungeon").Clear();
		Assert.NotNull(Drop(listed, slots[2]));
		Assert.False(slots[2].Find("Surface/Item(Clone)/Icon").gameObject.activeSelf);
	}

	[Fact]
	public void ConfigurationsListBundlesAndUiNumbersAndBarsTweenToTheirProgress()
	{
		string cached = Path.Combine(BundleManager.Instance.CacheFolder, "dragon_knight_npc");
		Directory.CreateDirectory(BundleManager.Instance.CacheFolder);
		File.WriteAllText(cached, "");
		Assert.Equal(new[] { "dragon_knight_room", "dragon_knight_npc", "dragon_knight_vfx" }, DragonKnightBundleConfiguration.Instance.GetBundleNames());
		Assert.Equal(new[] { "dragon_knight_room", "dragon_knight_vfx" }, DragonKnightBundleConfiguration.Instance.GetNonCachedBundleNames());
		File.Delete(cached);
		Assert.Equal(0.3f, DragonKnightUIConfiguration.Instance.GetConfiguration()["shake_strength"]);

		// The bar waits half a second, then reaches progress × 100 in a tenth; at 0 it fills simply.
		DragonKnightScrollBar bar = Make<DragonKnightScrollBar>();
		UISpriteMesh mesh = bar.GetComponentInChildren<UISpriteMesh>();
		int finished = 0;
		bar.OnTweenFinished = () => finished++;
		bar.SetProgress(0.37f);
		Frames(10);
		Assert.Equal(100, mesh.width);
		Frames(10);
		Assert.Equal(new[] { 37, 1 }, new[] { mesh.width, finished });
		bar.SetProgress(-1f);
		Frames(20);
		Assert.Equal(0, mesh.width);
		Assert.Equal(UISpriteMesh.FillType.Simple, mesh.fillType);
		bar.Reset();
		Assert.Equal(new object[] { 100, UISpriteMesh.FillType.Sliced }, new object[] { mesh.width, mesh.fillType });
	}
}
