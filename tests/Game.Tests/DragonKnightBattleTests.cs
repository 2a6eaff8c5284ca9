using System.Collections;
using System.Collections.Generic;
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
	/// Runs the battle, the knight attacking on its turns; returns the fighters in the order of
	/// their turns.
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
			if (Trigger is RoundPlayerMoral)
			{
				Hud.QuickBattleButton.Click();
			}
			Frames(1);
		}
		return turns;
	}

	[Fact]
	public void DungeonBattleFromTheEntryPopupRunsInTurnOrderToItsEnd()
	{
		DragonKnightDungeonEntryPopup entry = ShowEntry();
		Assert.Equal(new[] { "1. Brenna  9", "2. Aldric  1" }, entry.m_RankGrid.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Assert.Equal("2", entry.m_MyRank.text);
		Enter(entry);
		Assert.Equal(6001, DragonKnightSystem.Instance.RoomManager.CurrentRoom.MonsterGroupId);

		// The orc (speed 60) hits the knight first: 40 less its 20 defense; the bar follows.
		RoundPlayer me = BattleManager.Instance.GetMyPlayer();
		RoundPlayer orc = BattleManager.Instance.GetPlayer(3);
		RunUntil(() => Trigger == me);
		Frames(20);
		Assert.Equal(980, me.Health);
		Assert.Equal(98, Width(Hud.MyHUD.HealthBar));

		// The fireball tapped on the HUD: 40 on the orc for 30 mana, then two turns of cooldown.
		DragonKnightTalentSkillSlot fireball = Hud.TalentSlots[0];
		UICamera.Notify(fireball.m_Toggle.gameObject, "OnClick", null);
		Frames(1);
		Hud.QuickBattleButton.Click();
		Frames(1);
		Assert.Equal("2", fireball.m_CoolDown.text);
		Assert.Equal(1f, fireball.m_Mask.material.GetFloat("_Percentage"));
		RunUntil(() => Trigger is RoundPlayerEvil);
		Assert.Equal(260, orc.Health);
		RunUntil(() => Trigger == me);
		Frames(20);
		Assert.Equal("1", fireball.m_CoolDown.text);
		Assert.Equal(0.5f, fireball.m_Mask.material.GetFloat("_Percentage"));
		Assert.Equal(70, Width(Hud.MyHUD.ManaBar));

		// To the end: the goblin's turn comes after the knight's, the fireball is ready again on the
		// next but one, and the knight wins.
		Assert.Equal(new long[] { 1, 2, 3, 1, 2, 1 }, BattleToItsEnd());
		Assert.NotNull(fireball.m_ItemIcon.transform.Find("fx_cool_down(Clone)"));
		Assert.Same(me, BattleManager.Instance.Winner);
		Assert.False(orc.IsAlive);
		Assert.Equal(Objects + "SFX/goblin_death", AudioManager.Instance.LastSound);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PvpBattleRunsFromTheSplashToItsResult()
	{
		Run["room"] = new JObject { { "rival_uid", 10002 } };
		PlayerPrefs.SetString("Tutorial_pvp_dragon_rider", "finished");
		Enter(ShowEntry());
		DragonKnightPVPSplashPopup splash = (DragonKnightPVPSplashPopup)UIManager.inst.OpenPopups.Last();
		Assert.Equal("Knight10002", splash.m_RightDK.m_DKName.text);
		splash.OnStartGame();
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

		// Slot 1's fireball onto slot 3 moves it; the saved layout comes back to the run.
		Assert.Equal(new Dictionary<string, int> { { "2", 4002 }, { "3", 4001 } }, Drop(first, third));
		Assert.Same(third.Find("Surface"), first.transform.parent);
		Assert.Equal("sfx_city_dragon_skill_assign", AudioManager.Instance.LastSound);
		Assert.Equal(4001, DB.DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData().AssignedSkill.GetTalentSkill(3));
		Assert.Equal(new Dictionary<string, int> { { "2", 4001 }, { "3", 4002 } }, Drop(second, third));

		// From the skill list a copy is dragged; its skill leaves its old slot.
		Transform list = screen.Find("Skill");
		list.GetComponent<DragonKnightSkillSettingItemRenderer>().TalentInfo = ConfigManager.inst.DB_DragonKnightTalent.GetDragonKnightTalentInfo(4001);
		DragonKnightDragDropItem listed = list.Find("Item").GetComponent<DragonKnightDragDropItem>();
		Assert.Equal(new Dictionary<string, int> { { "1", 4001 }, { "3", 4002 } }, Drop(listed, screen.Find("AssignedSkill_1")));
		Assert.Same(listed.transform.parent, list);
		Assert.NotNull(screen.Find("AssignedSkill_1/Surface/Item(Clone)"));

		// A drop off the slots sends nothing and puts the item back; a refused save hides the copy's image.
		Assert.Null(Drop(second, screen.Find("Bag")));
		Assert.Same(third.Find("Surface"), second.transform.parent);
		GameServer.Instance.Table("dragon_knight_dungeon").Clear();
		Assert.NotNull(Drop(listed, screen.Find("AssignedSkill_2")));
		Assert.False(screen.Find("AssignedSkill_2/Surface/Item(Clone)/m_Texture").gameObject.activeSelf);
	}

	static Dictionary<string, int> Drop(DragonKnightDragDropItem item, Transform slot)
	{
		int sent = GameServer.Instance.Received.Count;
		item.StartDragging();
		item.StopDragging(slot.Find("Surface").gameObject);
		Frames(1);
		return GameServer.Instance.Received.Count == sent ? null : GameServer.Instance.Received[sent].Value["skills"].ToObject<Dictionary<string, int>>();
	}
}
