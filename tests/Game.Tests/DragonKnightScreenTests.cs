/*
 * Drives the dragon-knight screens in the booted game. BootWithRival seeds the database with a
 * rival user, two knights, talents, a dungeon room and one equipped item. Each test then opens a
 * dialog or popup through UIManager, taps buttons with Tap and checks labels, textures, colors and
 * the popup stack. EnterRivalRoom goes through the city into the dragon-knight mode and returns
 * the splash that the room opens. OpenResult builds the result popup from the seeded users and
 * knights. Several tests also check that nothing was logged to Errors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DB;
using UI;
using UnityEngine;
using Xunit;

public class DragonKnightScreenTests : GameTest
{
	/// <summary>
	/// Prefab path of the comparison popup, which the last test opens directly so it can choose the
	/// knight on each side.
	/// </summary>
	const string Comparison = "DragonKnight/DragonKnightPVPComparisonPopup";
	/// <summary>
	/// Used both as the PlayerPrefs key and as the tutorial's record point, so one name ties the
	/// saved state to the splash's choice between tutorial and battle.
	/// </summary>
	const string PvpTutorial = "Tutorial_pvp_dragon_rider";

	/// <summary>
	/// The booted game, with a rival (Brenna, of OAK) and both knights.
	/// </summary>
	static void BootWithRival()
	{
		Boot();
		// Seeds after Boot, so the rows join the booted game's data. User 10002 belongs to
		// alliance 301, whose acronym gives "(OAK)Brenna". The dungeon row makes 10002 the rival
		// of 10001, which EnterRivalRoom depends on. The single inventory row is the item that the
		// comparison test shows in the rival's helmet slot.
		DBManager.inst.UpdateDatas(new Hashtable
		{
			{ "user", new ArrayList { new Hashtable { { "uid", 10002 }, { "name", "Brenna" }, { "alliance_id", 301 }, { "icon", "Custom/brenna" } } } },
			{ "alliance", new ArrayList { new Hashtable { { "alliance_id", 301 }, { "acronym", "OAK" } } } },
			{ "dragon_knight", new ArrayList { Knight(10001, 6, 0, "Lancelot", new Hashtable { { "dk1", 0.1 }, { "dk85", 0.3 } }),
				Knight(10002, 8, 1, "Morgana", new Hashtable { { "dk1", 0.15 }, { "dk2", 20 }, { "dk86", 1 } }) } },
			{ "dragon_knight_talent", new ArrayList { new Hashtable { { "talent_id", 4001 } }, new Hashtable { { "talent_id", 4002 } } } },
			{ "dragon_knight_dungeon", new ArrayList { new Hashtable { { "uid", 10001 }, { "room", new Hashtable { { "rival_uid", 10002 } } } } } },
			{ "dragon_knight_inventory", new ArrayList { new Hashtable { { "item_id", 80001 }, { "uid", 10002 }, { "equipment_id", 6501 }, { "equipped", true } } } },
		}, null);
		// Deleting the key makes the first Start in every test a first PvP, which shows the
		// tutorial.
		PlayerPrefs.DeleteKey(PvpTutorial);
	}

	/// <summary>
	/// Every knight gets the same attributes (Health 1000). The benefits hash passes through as
	/// given, so each test chooses exactly which benefit rows the comparison lists.
	/// </summary>
	static Hashtable Knight(long uid, int level, int gender, string name, Hashtable benefits)
	{
		return new Hashtable { { "uid", uid }, { "level", level }, { "gender", gender }, { "name", name }, { "benefits", benefits }, { "attributes", new Hashtable { { "Health", 1000 } } } };
	}

	static DragonKnightData Dk(long uid)
	{
		return DBManager.inst.DB_DragonKnight.Get(uid);
	}

	static string[] Texts(IEnumerable<UILabel> labels)
	{
		return labels.Select(l => l.text).ToArray();
	}

	/// <summary>
	/// With a name, the button is looked up at that child path. A missing child or button throws,
	/// so a wrong path fails the test instead of skipping the tap.
	/// </summary>
	static void Tap(Component view, string button = null)
	{
		(button == null ? view.transform : view.transform.Find(button)).GetComponent<UIButton>().Click();
	}

	static DragonKnightPVPResultPopup OpenResult(long target)
	{
		// The fixed 120, 30, 90 and 7 come back as the Damage, Healing and Rounds labels. targetDK
		// is knight 10002 whatever target is, so only the user side follows the argument.
		return (DragonKnightPVPResultPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPResultPopup", new DragonKnightPVPResultPopup.Parameter
		{
			source = DBManager.inst.DB_User.Get(10001), sourceDK = Dk(10001), sourceDamage = 120, sourceHeal = 30,
			target = DBManager.inst.DB_User.Get(target), targetDK = Dk(10002), targetDamage = 90, win = true, totalRounds = 7
		});
	}

	/// <summary>
	/// From the city, the dragon-knight mode: the knight enters the run's room with the rival, whose
	/// battle the room sets up before it opens the splash.
	/// </summary>
	static DragonKnightPVPSplashPopup EnterRivalRoom()
	{
		// Starting from the city on every call means the next line is always a change of mode,
		// including on a second call made while already in the dragon-knight mode.
		GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.CityMode;
		RunUntil(() => GameEngine.Instance.CurrentGameMode == GameEngine.GameMode.CityMode);
		GameEngine.Instance.CurrentGameMode = GameEngine.GameMode.DragonKnight;
		// The wait is for the system rather than for the popup, so the splash is taken as the last
		// open popup once IsReady holds.
		RunUntil(() => DragonKnightSystem.Instance.IsReady);
		return (DragonKnightPVPSplashPopup)UIManager.inst.OpenPopups.Last();
	}

	[Fact]
	public void SkillDialogListsStagesUpToTheFirstLockedAndASkillShowsItsScaledBenefitsAndUnlockLevel()
	{
		BootWithRival();
		DragonKnightSkillDlg dlg = (DragonKnightSkillDlg)UIManager.inst.OpenDlg("DragonKnight/DragonKnightSkillDlg");

		// Level 6: stage 1 is open, stage 2 (from level 10) is shown locked, stage 3 is not shown.
		DragonKnightSkillStageRenderer[] stages = dlg.grid.GetComponentsInChildren<DragonKnightSkillStageRenderer>();
		Assert.Equal(2, stages.Length);
		Assert.Equal(new[] { "Lv. 6/10", "Lv. 6/10" }, Texts(stages[0].GetComponentsInChildren<DragonKnightSkillItemRenderer>().Select(i => i.skillStateText)));
		DragonKnightSkillItemRenderer locked = Assert.Single(stages[1].GetComponentsInChildren<DragonKnightSkillItemRenderer>());
		Assert.Equal("Locked", locked.skillStateText.text);
		// A locked skill keeps its own texture but is tinted grey.
		Assert.Equal(Color.grey, locked.skillTexture.color);
		Assert.Equal("dk_skill_endurance", locked.skillTexture.mainTexture.name);

		// Its benefits per level times the knight's level 6 (below the stage's 20); then the unlock text.
		Tap(locked);
		DragonKnightSkillInfoPopup info = (DragonKnightSkillInfoPopup)UIManager.inst.OpenPopups.Last();
		Assert.Equal("Endurance", info.skillName.text);
		// Both rows read +6% with the knight at level 6, so each benefit here gives 1% per level.
		Assert.Equal(new[] { "Dungeon stamina +6%", "Knight attack +6%" }, Texts(info.benefitContent.table.GetComponentsInChildren<UILabel>()));
		// The unlock text is read only after a frame has run.
		Frames(1);
		Assert.Equal("Unlocks at level 10", info.additionDescText.text);
		Assert.Equal(Color.red, info.additionDescText.color);
		Assert.Equal(300, info.table.transform.localPosition.x);
		Tap(info, "CloseButton");
		// The skill dialog is not a popup, so closing the info popup leaves the popup list empty.
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LevelUpPopupShowsTheNewLevelAndTheKnightsPreview()
	{
		BootWithRival();
		DragonKnightLevelUpPopup popup = (DragonKnightLevelUpPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightLevelUpPopup",
			new DragonKnightLevelUpPopup.Parameter { dragonKnightData = Dk(10001) });
		// The label shows the level of the knight that was passed in: 6 for Lancelot.
		Assert.Equal("LEVEL 6", popup.m_Level.text);
		Assert.Equal("lord_level_up_banner", popup.m_Banner.mainTexture.name);
		// The preview sits at the scene root, outside the popup's hierarchy, so closing the popup
		// has to remove it separately.
		Assert.Null(popup.m_Preview.transform.parent);
		// Lancelot's gender 0 selects the male model.
		Assert.NotNull(popup.m_Preview.transform.Find("male(Clone)"));
		Assert.Equal("sfx_ui_dragon_levelup", AudioManager.Instance.LastSound);
		GameObject preview = popup.m_Preview.gameObject;
		Tap(popup, "CloseButton");
		// Unity finishes destroying objects at the end of a frame, so one frame runs before the
		// check.
		Frames(1);
		// == uses Unity's overloaded equality, which is true for a destroyed object; Assert.Null
		// compares references and would not see it.
		Assert.True(preview == null);
	}

	[Fact]
	public void FirstPvpRunsTheTutorialAndThenTheBattleAndALaterPvpTheBattleAtOnce()
	{
		BootWithRival();
		DragonKnightPVPSplashPopup splash = EnterRivalRoom();
		// The left side is the player and his knight; the right side is the rival, with the
		// alliance acronym prefixed to her name.
		Assert.Equal(new[] { "Aldric", "(OAK)Brenna", "Lancelot", "Morgana" }, Texts(new[] { splash.m_LeftUser.m_UserName, splash.m_RightUser.m_UserName, splash.m_LeftDK.m_DKName, splash.m_RightDK.m_DKName }));

		// The first time, the tutorial shows; when the player goes on from it, the battle starts.
		Tap(splash, "StartButton");
		// Start closes the splash, and the tutorial becomes the only popup.
		TutorialPopup tutorial = Assert.IsType<TutorialPopup>(Assert.Single(UIManager.inst.OpenPopups));
		Assert.StartsWith("A duel:", tutorial.m_Text.text);
		Assert.True(TutorialManager.Instance.IsRunning);
		// While the tutorial runs, no battle is triggered.
		Assert.Null(BattleManager.Instance.Trigger);
		Tap(tutorial, "NextButton");
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.False(TutorialManager.Instance.IsRunning);
		Assert.NotNull(BattleManager.Instance.Trigger);

		// The same test enters again, and this time Start opens no popup.
		Tap(EnterRivalRoom(), "StartButton");
		Assert.NotNull(BattleManager.Instance.Trigger);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Empty(Errors);
	}

	[Fact]
	public void SplashStartsNoBattleWhileAnotherTutorialRunsAndStartsAtOnceWhenTutorialsAreSkipped()
	{
		BootWithRival();
		DragonKnightPVPSplashPopup splash = EnterRivalRoom();
		NewTutorial.Instance.InitTutorial("Tutorial_city");
		// Starting the city tutorial with empty saved data puts a tutorial other than the PvP one
		// in progress.
		NewTutorial.Instance.LoadTutorialData(string.Empty);
		Tap(splash, "StartButton");
		Tap(Assert.Single(UIManager.inst.OpenPopups), "NextButton");
		// With that tutorial running, going on from the popup starts no battle, and the PvP
		// tutorial records no point.
		Assert.Null(BattleManager.Instance.Trigger);
		Assert.Equal(string.Empty, NewTutorial.Instance.GetRecordPoint(PvpTutorial));

		// skipTutorial is static, so it is set back right after the tap to keep later tests
		// unaffected.
		NewTutorial.skipTutorial = true;
		Tap(EnterRivalRoom(), "StartButton");
		NewTutorial.skipTutorial = false;
		Assert.NotNull(BattleManager.Instance.Trigger);
		Assert.False(TutorialManager.Instance.IsRunning);
	}

	[Fact]
	public void PvpResultShowsBothSidesAndOpensTheComparisonOfTalentsBenefitsAndEquipment()
	{
		BootWithRival();
		DragonKnightPVPResultPopup result = OpenResult(10002);
		// win is true, so the win sound and the win texture are used.
		Assert.Equal("sfx_dragon_knight_pvp_win", AudioManager.Instance.LastSound);
		Assert.Equal("dragon_knight_pvp_result_win", result.m_Result.mainTexture.name);
		Assert.Equal("Rounds: 7", result.m_TotalRound.text);
		DragonKnightPVPResultPanel left = result.m_LeftPanel;
		DragonKnightPVPResultPanel right = result.m_RightPanel;
		Assert.Equal(new[] { "Aldric", "Victory", "Lancelot", "Level 6", "Damage: 120", "Healing: 30" },
			Texts(new[] { left.m_UserName, left.m_Result, left.m_DKName, left.m_Level, left.m_Damage, left.m_Heal }));
		// Defeat on the right because win is given from the source's side.
		Assert.Equal(new[] { "(OAK)Brenna", "Defeat", "Level 8", "Damage: 90" }, Texts(new[] { right.m_UserName, right.m_Result, right.m_Level, right.m_Damage }));
		Assert.Equal((Color)new Color32(255, 38, 16, 255), right.m_Result.color);
		// Morgana's gender 1 selects the female portrait.
		Assert.Equal("dk_portrait_female", right.m_DKIcon.mainTexture.name);

		// The opponent's talents come from the server, mine from my learned talents.
		Tap(result, "CompareButton");
		// Compare sends the target's uid as opp_uid. The popup appears only after two frames, once
		// the reply has come in.
		Assert.Equal(10002, (long)GameServer.Instance.Received.Last().Value["opp_uid"]);
		Frames(2);
		DragonKnightPVPComparisonPopup comparison = (DragonKnightPVPComparisonPopup)UIManager.inst.OpenPopups.Last();
		DragonKnightPVPComparisonPanel mine = comparison.m_SourcePanel;
		DragonKnightPVPComparisonPanel theirs = comparison.m_TargetPanel;
		Assert.Equal(new[] { "Warrior: 0", "Knight: 1", "Mage: 1" }, Texts(new[] { mine.m_Talent1, mine.m_Talent2, mine.m_Talent3 }));
		Assert.Equal(new[] { "Warrior: 5", "Knight: 3", "Mage: 0" }, Texts(new[] { theirs.m_Talent1, theirs.m_Talent2, theirs.m_Talent3 }));

		// Both sides list attack and defense (the dungeon-only dk85 and dk86 are left out), each
		// against the other side; the guard ends the table.
		DragonKnightPVPBenefitRenderer[] myRows = mine.m_Table.GetComponentsInChildren<DragonKnightPVPBenefitRenderer>();
		DragonKnightPVPBenefitRenderer[] theirRows = theirs.m_Table.GetComponentsInChildren<DragonKnightPVPBenefitRenderer>();
		// Traced from the seed: dk1 0.1 shows as "+10%" and 0.15 as "+15%"; dk2 20 shows flat as
		// "+20". The source has no dk2, so it shows "+0".
		Assert.Equal(new[] { "Knight attack", "Knight defense" }, Texts(myRows.Select(r => r.m_BenefitName)));
		Assert.Equal(new[] { "+10%", "+0" }, Texts(myRows.Select(r => r.m_BenefitValue)));
		Assert.Equal(new[] { "+15%", "+20" }, Texts(theirRows.Select(r => r.m_BenefitValue)));
		// Each row's arrow compares with the same row on the other side: the lower value shows
		// Down and the higher one Up.
		Assert.True(myRows.All(r => r.Down.activeSelf && !r.Up.activeSelf));
		Assert.True(theirRows.All(r => r.Up.activeSelf && !r.Down.activeSelf));
		Assert.Equal((Color)new Color32(67, 224, 36, 255), theirRows[0].m_BenefitValue.color);
		// The guard stays the last child of the table, after every row that was added.
		Assert.Same(theirs.m_Guard.transform, theirs.m_Table.transform.GetChild(theirs.m_Table.transform.childCount - 1));

		// A slot for each kind of equipment; only the opponent wears a helmet.
		Assert.Equal(6, theirs.m_EquipmentSlots.Length);
		// The rival's single equipped inventory item shows in slot 0 with the helmet texture.
		DragonKnightEquipmentSlot helmet = theirs.m_EquipmentSlots[0];
		Assert.True(helmet.transform.Find("m_Equipped").gameObject.activeSelf);
		Assert.Equal("knight_helmet", helmet.transform.Find("m_ItemIcon").GetComponent<UITexture>().mainTexture.name);
		Assert.Null(mine.m_EquipmentSlots[0].transform.Find("m_ItemIcon").GetComponent<UITexture>().mainTexture);
		Assert.False(mine.m_EquipmentSlots[0].transform.Find("m_Equipped").gameObject.activeSelf);
		Assert.Null(theirs.m_EquipmentSlots[1].transform.Find("m_ItemIcon").GetComponent<UITexture>().mainTexture);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ComparisonIsNotOpenedForAnUnknownOpponentAndShowsANoBenefitRowAndFlippedArrowsForCosts()
	{
		BootWithRival();
		// User 10003 has no alliance. Knights 10004 and 10005 carry only cost benefits, and Kay's
		// only benefit is dk87.
		DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 10003 }, { "name", "Kay" } } } },
			{ "dragon_knight", new ArrayList { Knight(10003, 1, 0, "Kay", new Hashtable { { "dk87", 1 } }),
				Knight(10004, 1, 0, "Gawain", new Hashtable { { "fcp", -0.05 }, { "wcp", -0.05 } }),
				Knight(10005, 1, 0, "Percival", new Hashtable { { "fcp", -0.03 }, { "wcp", -0.05 } }) } } }, null);
		// OpenResult keeps targetDK at 10002; only the target user is 10003.
		Tap(OpenResult(10003), "CompareButton");
		Frames(2);
		// For this opponent the result popup stays on top, because no comparison was opened.
		Assert.IsType<DragonKnightPVPResultPopup>(UIManager.inst.OpenPopups.Last());

		// Only left-out benefits on both sides: one "no benefit" row.
		DragonKnightPVPComparisonPopup comparison = (DragonKnightPVPComparisonPopup)UIManager.inst.OpenPopup(Comparison,
			new DragonKnightPVPComparisonPopup.Parameter { sourceDK = Dk(10003), targetDK = Dk(10003) });
		Transform table = comparison.m_SourcePanel.m_Table.transform;
		// Kay's dk87 is left out on both sides, so the table holds only the no-benefit row and the
		// guard.
		Assert.Equal(new[] { "m_NoBenefit(Clone)", "m_Guard" }, Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).name));

		// Of two costs (negative), the lower is the better; equal values show no arrow, in grey.
		comparison = (DragonKnightPVPComparisonPopup)UIManager.inst.OpenPopup(Comparison,
			new DragonKnightPVPComparisonPopup.Parameter { sourceDK = Dk(10004), targetDK = Dk(10005) });
		DragonKnightPVPBenefitRenderer[] rows = comparison.m_SourcePanel.m_Table.GetComponentsInChildren<DragonKnightPVPBenefitRenderer>();
		DragonKnightPVPBenefitRenderer food = rows.Single(r => r.m_BenefitName.text == "Construction food cost");
		DragonKnightPVPBenefitRenderer wood = rows.Single(r => r.m_BenefitName.text == "Construction wood cost");
		// Food: -5% against the other side's -3%, so the lower cost is better and shows Up. Wood:
		// -5% against -5% is equal, so neither arrow shows.
		Assert.Equal(new[] { "-5%", "-5%" }, Texts(new[] { food.m_BenefitValue, wood.m_BenefitValue }));
		Assert.Equal(new[] { true, false, false, false }, new[] { food.Up.activeSelf, food.Down.activeSelf, wood.Up.activeSelf, wood.Down.activeSelf });
		// The value of an equal row is drawn in grey.
		Assert.Equal((Color)new Color32(207, 207, 207, 255), wood.m_BenefitValue.color);
	}
}
