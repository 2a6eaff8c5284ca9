using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UI.DragonKnight;
using UnityEngine;
using Xunit;

public class DragonKnightBattleTests : GameTest
{
	const string Objects = "Prefab/DragonKnight/Objects/";

	public DragonKnightBattleTests()
	{
		GameServer.Instance.Table("dragon_knight").Clear();
		GameServer.Instance.Table("dragon_knight").Add(Knight(10001, 0, 50));
		GameServer.Instance.Table("dragon_knight").Add(Knight(10002, 1, 80));
	}

	static JObject Knight(long uid, int gender, int speed)
	{
		return JObject.FromObject(new { uid, level = 2, spirit = 7, gender, name = "Knight" + uid,
			attributes = new { Health = 1000, MP = 100, Damge = 160, Defense = 20, Speed = speed } });
	}

	static JObject Run
	{
		get { return GameServer.Instance.Record("dragon_knight_dungeon", "uid", 10001); }
	}

	static DragonKnightBattleHud Hud
	{
		get { return DragonKnightSystem.Instance.Controller.BattleHud; }
	}

	static RoundPlayer Trigger
	{
		get { return BattleManager.Instance.Trigger; }
	}

	/// <summary>
	/// Boots the game and opens the dungeon's entry popup.
	/// </summary>
	static DragonKnightDungeonEntryPopup ShowEntry()
	{
		Boot();
		DragonKnightUtils.ShowDungeonScene();
		Frames(2);
		return (DragonKnightDungeonEntryPopup)UIManager.inst.OpenPopups.Last();
	}

	static void Enter(DragonKnightDungeonEntryPopup entry)
	{
		entry.transform.Find("EnterButton").GetComponent<UIButton>().Click();
		RunUntil(() => DragonKnightSystem.Instance.IsReady);
	}

	static int Width(DragonKnightScrollBar bar)
	{
		return bar.GetComponentInChildren<UISpriteMesh>().width;
	}

	/// <summary>
	/// Runs the battle's frames to its end; returns the fighters in the order of their turns.
	/// </summary>
	static List<long> BattleToItsEnd()
	{
		List<long> turns = new List<long>();
		for (int i = 0; i < 3000 && BattleManager.Instance.Winner == null; i++)
		{
			if (Trigger != null && (turns.Count == 0 || turns.Last() != Trigger.PlayerId))
			{
				turns.Add(Trigger.PlayerId);
			}
			Frames(1);
		}
		return turns;
	}

	/// <summary>
	/// Taps the HUD where the room's camera shows the fighter's body, as the gesture recognizer
	/// sends a tap.
	/// </summary>
	static void Tap(Vector3 body)
	{
		Vector3 screen = DragonKnightSystem.Instance.Controller.RoomHud.RoomCamera.WorldToScreenPoint(body);
		Hud.gameObject.SendMessage("OnTap", new TapGesture { Position = screen });
	}

	static Vector3 Body(RoundPlayer fighter)
	{
		return fighter.Animation.transform.position + Vector3.up;
	}

	[Fact]
	public void DungeonBattleFromTheEntryPopupRunsToItsEndWithNoTap()
	{
		DragonKnightDungeonEntryPopup entry = ShowEntry();
		Assert.Equal(new[] { "1. Brenna  9", "2. Aldric  1" }, entry.m_RankGrid.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Assert.Equal("2", entry.m_MyRank.text);
		Enter(entry);
		Assert.Equal(6001, DragonKnightSystem.Instance.RoomManager.CurrentRoom.MonsterGroupId);

		// The orc (speed 60), the knight (50) and the goblin (30) take turns; the knight hits the
		// orc twice (160 less its 10 defense) and the goblin once, and wins. The orc hits it for
		// 40 less its 20 defense, the goblin for 1 and a rebound of 2; the bar follows.
		RoundPlayer me = BattleManager.Instance.GetMyPlayer();
		Assert.Equal(new long[] { 3, 1, 2, 3, 1, 2, 1 }, BattleToItsEnd());
		Assert.Same(me, BattleManager.Instance.Winner);
		Assert.Equal(new[] { 956, 0, 0 }, new[] { me.Health, BattleManager.Instance.GetPlayer(3).Health, BattleManager.Instance.GetPlayer(2).Health });
		Frames(20);
		Assert.Equal(95, Width(Hud.MyHUD.HealthBar));
		Assert.Equal(Objects + "SFX/goblin_death", AudioManager.Instance.LastSound);
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(0, 0, false)]
	[InlineData(2, 2000000000, true)]
	public void SpeedAndQuickBattleShowAtTheBattleStartForAVipWithTheirPrivileges(int vipLevel, long vipEnd, bool shown)
	{
		JObject user = GameServer.Instance.Record("user", "uid", 10001);
		user["vip_level"] = vipLevel;
		user["vip_end_time"] = vipEnd;
		Enter(ShowEntry());
		Assert.Equal(new[] { shown, shown }, new[] { Hud.SpeedButton.gameObject.activeSelf, Hud.QuickBattleButton.gameObject.activeSelf });
	}

	[Fact]
	public void ATapOnALivingEnemyMakesItTheTargetAndOnADeadOneKeepsIt()
	{
		Enter(ShowEntry());
		RoundPlayer orc = BattleManager.Instance.GetPlayer(3);
		RoundPlayer goblin = BattleManager.Instance.GetPlayer(2);
		Vector3 goblinBody = Body(goblin);
		Assert.Equal(3, BattleManager.Instance.TargetId);

		// The tapped goblin takes the knight's first hit and dies; the orc tapped, then the dead goblin.
		Tap(goblinBody);
		Assert.Equal(2, BattleManager.Instance.TargetId);
		RunUntil(() => !goblin.IsAlive);
		Assert.Equal(300, orc.Health);
		Tap(Body(orc));
		Tap(goblinBody);
		Assert.Equal(3, BattleManager.Instance.TargetId);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AHealTurnRecoversTheKnightsHealthAndManaPerRoundOnce()
	{
		Run["health"] = 500;
		Run["mana"] = 50;
		JObject attributes = (JObject)GameServer.Instance.Record("dragon_knight", "uid", 10001)["attributes"];
		attributes["HealthRecover"] = 5;
		attributes["MPRecover"] = 4;
		Enter(ShowEntry());
		Frames(1);
		UICamera.Notify(Hud.TalentSlots[1].m_Toggle.gameObject, "OnClick", null);

		// On its turn the knight heals 50 for 20 mana, and recovers 5 and 4 once.
		RoundPlayer me = BattleManager.Instance.GetMyPlayer();
		RunUntil(() => Trigger == me);
		int[] before = { me.Health, me.Mana };
		RunUntil(() => me.SkillId == 4002);
		Assert.Equal(new[] { before[0] + 5 + 50, before[1] + 4 - 20 }, new[] { me.Health, me.Mana });
	}

	[Fact]
	public void PvpBattleRunsFromTheSplashToItsResult()
	{
		Run["room"] = new JObject { { "rival_uid", 10002 } };
		PlayerPrefs.SetString("Tutorial_pvp_dragon_rider", "finished");
		Enter(ShowEntry());
		DragonKnightPVPSplashPopup splash = (DragonKnightPVPSplashPopup)UIManager.inst.OpenPopups.Last();
		Assert.Equal("Knight10002", splash.m_RightDK.m_DKName.text);
		splash.transform.Find("StartButton").GetComponent<UIButton>().Click();
		Assert.Equal(new long[] { 2, 1, 2, 1 }, BattleToItsEnd().Take(4));

		DragonKnightPVPResultPopup result = (DragonKnightPVPResultPopup)UIManager.inst.OpenPopups.Last();
		Assert.Equal(new[] { "Defeat", "Damage: 980", "Damage: 1120", "Rounds: 8" },
			new[] { result.m_LeftPanel.m_Result, result.m_LeftPanel.m_Damage, result.m_RightPanel.m_Damage, result.m_TotalRound }.Select(l => l.text));
		Assert.Empty(Errors);
	}

	[Fact]
	public void DraggingASkillOntoASlotMovesOrSwapsItAndSavesTheLayout()
	{
		Boot();
		Transform screen = ((GameObject)Object.Instantiate(Resources.Load(Objects + "System/DragonKnightSkillSetting"))).transform;
		DragonKnightDragDropItem first = screen.Find("AssignedSkill_1/Item").GetComponent<DragonKnightDragDropItem>();
		DragonKnightDragDropItem second = screen.Find("AssignedSkill_2/Item").GetComponent<DragonKnightDragDropItem>();
		Transform third = screen.Find("AssignedSkill_3");

		// Slot 1's fireball onto slot 3 moves it into that slot; the saved layout comes back to the run.
		Assert.Equal(new Dictionary<string, int> { { "2", 4002 }, { "3", 4001 } }, Drop(first, third));
		Assert.Same(third, first.transform.parent);
		Assert.Equal("sfx_city_dragon_skill_assign", AudioManager.Instance.LastSound);
		Assert.Equal(4001, DB.DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData().AssignedSkill.GetTalentSkill(3));
		// Dragged again from slot 3 onto slot 2, it swaps with the heal there.
		Assert.Equal(new Dictionary<string, int> { { "2", 4001 }, { "3", 4002 } }, Drop(first, screen.Find("AssignedSkill_2")));

		// From the skill list a copy is dragged; its skill leaves its old slot.
		Transform list = screen.Find("Skill");
		list.GetComponent<DragonKnightSkillSettingItemRenderer>().TalentInfo = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(4001);
		DragonKnightDragDropItem listed = list.Find("Item").GetComponent<DragonKnightDragDropItem>();
		Assert.Equal(new Dictionary<string, int> { { "1", 4001 }, { "3", 4002 } }, Drop(listed, screen.Find("AssignedSkill_1")));
		Assert.Same(listed.transform.parent, list);
		Assert.NotNull(screen.Find("AssignedSkill_1/Item(Clone)"));

		// A drop off the slots sends nothing and puts the item back; a refused save hides the copy's
		// image and leaves the run's layout as the server has it.
		Assert.Null(Drop(second, screen.Find("Bag")));
		Assert.Same(screen.Find("AssignedSkill_2"), second.transform.parent);
		GameServer.Instance.Table("dragon_knight_dungeon").Clear();
		Assert.NotNull(Drop(listed, screen.Find("AssignedSkill_2")));
		Assert.False(screen.Find("AssignedSkill_2/Item(Clone)/m_Texture").gameObject.activeSelf);
		DB.AssignedSkill layout = DB.DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData().AssignedSkill;
		Assert.Equal(new[] { 4001, 0, 4002 }, new[] { layout.GetTalentSkill(1), layout.GetTalentSkill(2), layout.GetTalentSkill(3) });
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
	public void AHigherFloorsRoomScalesItsMonstersAndTheKnightComesWithItsRun()
	{
		// Floor 3 of a floor-1 dungeon scales the monsters by 1.25^2: the orc's speed 60 gives 94,
		// the goblin's 30 gives 47, around the knight's 50.
		Run["current_level"] = 3;
		Run["health"] = 700;
		Run["mana"] = 40;
		Enter(ShowEntry());
		RoundPlayer me = BattleManager.Instance.GetMyPlayer();
		RoundPlayer goblin = BattleManager.Instance.GetPlayer(2);
		Assert.Equal(new[] { "male", "goblin" }, new[] { me.Model, goblin.Model });
		Assert.Equal(new[] { 1000, 40, 100 }, new[] { me.HealthMax, me.Mana, me.ManaMax });
		Assert.Equal(new[] { 157, 157, 32 }, new[] { goblin.Health, goblin.HealthMax, goblin.Damge });
		Assert.Equal(new long[] { 3, 1, 2 }, BattleToItsEnd().Take(3));
	}

	[Fact]
	public void SkillScriptsBecomeStagesAndActions()
	{
		GameObject model = (GameObject)Object.Instantiate(Resources.Load(Objects + "NPC/goblin"));
		GuardSkill skill = GuardSkillParser.Parse(model, Resources.Load<TextAsset>(Objects + "NPCSKills/dk_skill_fireball"));
		Assert.Equal("Spell", skill.Take);
		Assert.Equal(new[] { GuardEventType.Start, GuardEventType.Hit, GuardEventType.End }, skill.EventDataList.ConvertAll(e => e.EventType));
		GuardActionVFX vfx = (GuardActionVFX)skill.EventDataList[0].Actions["VFX"];
		Assert.Same(model.transform.Find("Action").gameObject, vfx.AttachPoint);
		Assert.Equal(new Vector3(0, 1, 0), vfx.Position);
		Assert.IsType<GuardActionSpellEnd>(skill.EventDataList[2].Actions["SpellEnd"]);
		Dictionary<string, GuardAction> actions = GuardEventDataParser.ParseActions(model, Resources.Load<TextAsset>(Objects + "Skills/dk_skill_fireball"));
		Assert.Equal(new[] { "VFX", "SFX" }, actions.Keys);
		// An action of an unknown kind is left out; the stage keeps the others.
		GuardSkill shake = GuardSkillParser.Parse(model, new TextAsset("{\"Take\": \"Spell\", \"Stages\": [{\"Event\": \"Hit\", \"Actions\": [{\"Action\": \"Shake\"}, {\"Action\": \"SpellEnd\"}]}]}"));
		Assert.Equal(new[] { "SpellEnd" }, Assert.Single(shake.EventDataList).Actions.Keys);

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
	public void BattleHudShowsSpiritSkillsAndButtonsAndSpellsLandInABossRoom()
	{
		Run["room"] = new JObject { { "monster_group_id", 6001 }, { "boss", true } };
		Enter(ShowEntry());
		RoundPlayer me = BattleManager.Instance.GetMyPlayer();
		Frames(1);

		// Two open slots hold the run's skills; the third is locked.
		DragonKnightTalentSkillSlot[] slots = Hud.TalentSlots;
		Assert.Equal(new[] { 4001, 4002 }, new[] { slots[0].TalentInfo.internalId, slots[1].TalentInfo.internalId });
		Assert.True(slots[2].IsEmpty);
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(slots, s => s.m_Lock.gameObject.activeSelf));

		// The fireball tapped during the orc's turn lands on the knight's: 40 on the orc for 30 mana,
		// then two turns of cooldown.
		UICamera.Notify(slots[0].m_Toggle.gameObject, "OnClick", null);
		RunUntil(() => Trigger == BattleManager.Instance.GetPlayer(2));
		Assert.Equal(260, BattleManager.Instance.GetPlayer(3).Health);
		Assert.Equal("2", slots[0].m_CoolDown.text);
		Assert.Equal(1f, slots[0].m_Mask.material.GetFloat("_Percentage"));

		// The heal tapped then, on the knight's next turn, stops at its maximum; the fireball cools.
		UICamera.Notify(slots[1].m_Toggle.gameObject, "OnClick", null);
		RunUntil(() => Trigger == me);
		Frames(1);
		Assert.Equal(new[] { 1000, 50 }, new[] { me.Health, me.Mana });
		Assert.Equal("1", slots[0].m_CoolDown.text);
		Assert.Equal(0.5f, slots[0].m_Mask.material.GetFloat("_Percentage"));
		RunUntil(() => Trigger is RoundPlayerEvil);
		Assert.Equal(Objects + "SFX/dk_skill_heal", AudioManager.Instance.LastSound);
		RunUntil(() => Trigger == me);
		Frames(1);
		Assert.NotNull(slots[0].m_ItemIcon.transform.Find("fx_cool_down(Clone)"));

		// Spirit against the level's cap, which the knight's benefits raise.
		Assert.Equal("7/12", Hud.SpiritValue.text);
		DB.DBManager.inst.UpdateDatas(new Hashtable { { "dragon_knight", new ArrayList { new Hashtable { { "uid", 10001 }, { "spirit", 3 },
			{ "benefits", new Hashtable { { "dk85", 0.5 } } } } } } }, null);
		Assert.Equal("3/18", Hud.SpiritValue.text);

		// A new run's skills rebuild the bar and the knight's health.
		DB.DBManager.inst.UpdateDatas(new Hashtable { { "dragon_knight_dungeon", new ArrayList { new Hashtable { { "uid", 10001 }, { "health", 300 },
			{ "skills", new Hashtable { { "1", 4002 } } } } } } }, null);
		Assert.Equal(4002, slots[0].TalentInfo.internalId);
		Assert.True(slots[1].IsEmpty);
		Assert.Equal(300, me.Health);

		// Bag, items and the settings open their popups; a slot shows its skill's details out of
		// battle only, and an empty slot none.
		Hud.BagButton.Click();
		Hud.ItemButotn.Click();
		Hud.transform.Find("QuitButton").GetComponent<UIButton>().Click();
		UICamera.Notify(slots[0].gameObject, "OnClick", null);
		DragonKnightSystem.Instance.RoomManager.CurrentRoom = null;
		UICamera.Notify(slots[1].gameObject, "OnClick", null);
		UICamera.Notify(slots[0].gameObject, "OnClick", null);
		Assert.Equal(new[] { "DragonKnightDungeonInventoryPopup", "DungeonTemporaryItemsPopup", "DragonKnightDungeonSettingPopup", "DragonKnightTalentSkillDetailPopup" },
			UIManager.inst.OpenPopups.ConvertAll(p => p.name));
		Assert.Empty(Errors);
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
		DragonKnightBattleHud hud = ((GameObject)Resources.Load(Objects + "System/DragonKnightBattleHud")).GetComponent<DragonKnightBattleHud>();
		DragonKnightScrollBar bar = Object.Instantiate(hud.MyHUD.HealthBar);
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
