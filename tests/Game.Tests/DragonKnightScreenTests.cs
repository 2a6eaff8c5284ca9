using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DB;
using UI;
using UnityEngine;
using Xunit;

public class DragonKnightScreenTests : SceneTest
{
	const string Comparison = "DragonKnight/DragonKnightPVPComparisonPopup";

	public DragonKnightScreenTests()
	{
		ConfigManager.inst.ClearData();
		ConfigManager.inst.Init();
		I2.Loc.LocalizationManager.GlobalSources = new[] { Preloader.GameLanguageSource };
		PlayerData.inst.uid = 10001;
		DBManager.inst.UpdateDatas(new Hashtable
		{
			{ "user", new ArrayList { new Hashtable { { "uid", 10001 }, { "name", "Aldric" }, { "portrait", 2 } },
				new Hashtable { { "uid", 10002 }, { "name", "Brenna" }, { "alliance_id", 301 }, { "icon", "Custom/brenna" } } } },
			{ "alliance", new ArrayList { new Hashtable { { "alliance_id", 301 }, { "acronym", "OAK" } } } },
			{ "dragon_knight", new ArrayList { Knight(10001, 6, 0, "Lancelot", new Hashtable { { "dk1", 0.1 }, { "dk85", 0.3 } }),
				Knight(10002, 8, 1, "Morgana", new Hashtable { { "dk1", 0.15 }, { "dk2", 20 }, { "dk86", 1 } }) } },
			{ "dragon_knight_talent", new ArrayList { new Hashtable { { "talent_id", 4001 } }, new Hashtable { { "talent_id", 4002 } } } },
			{ "dragon_knight_inventory", new ArrayList { new Hashtable { { "item_id", 80001 }, { "uid", 10002 }, { "equipment_id", 6501 }, { "equipped", true } } } },
		}, null);
	}

	static Hashtable Knight(long uid, int level, int gender, string name, Hashtable benefits)
	{
		return new Hashtable { { "uid", uid }, { "level", level }, { "gender", gender }, { "name", name }, { "benefits", benefits } };
	}

	static DragonKnightData Dk(long uid)
	{
		return DBManager.inst.DB_DragonKnight.Get(uid);
	}

	static T Prefab<T>(string path) where T : Component
	{
		return Resources.RegisterPrefab(path, typeof(T)).GetComponent<T>();
	}

	static T Set<T>(T target, string field, object value)
	{
		typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		return target;
	}

	static string[] Texts(IEnumerable<UILabel> labels)
	{
		return labels.Select(l => l.text).ToArray();
	}

	/// <summary>
	/// The comparison popup as its prefab is: benefit rows and a helmet slot on each side.
	/// </summary>
	static void ComparisonPrefab()
	{
		DragonKnightPVPComparisonPopup popup = Prefab<DragonKnightPVPComparisonPopup>(UIManager.POPUP_ROOT + Comparison);
		GameObject row = (GameObject)Resources.Load("Test/DragonKnightPVPBenefitRenderer");
		foreach (DragonKnightPVPComparisonPanel panel in new[] { popup.m_SourcePanel, popup.m_TargetPanel })
		{
			panel.m_ItemPrefab = row;
			panel.m_ItemPrefabLast = row;
			GameObject slot = (GameObject)Object.Instantiate(Resources.Load("Test/DragonKnightEquipmentSlot"), panel.transform);
			panel.m_EquipmentSlots = new[] { Set(slot.GetComponent<DragonKnightEquipmentSlot>(), "m_EquipmentType", HeroItemType.Helmet) };
		}
	}

	DragonKnightPVPResultPopup OpenResult(long target)
	{
		return (DragonKnightPVPResultPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPResultPopup", new DragonKnightPVPResultPopup.Parameter
		{
			source = DBManager.inst.DB_User.Get(10001), sourceDK = Dk(10001), sourceDamage = 120, sourceHeal = 30,
			target = DBManager.inst.DB_User.Get(target), targetDK = Dk(10002), targetDamage = 90, win = true, totalRounds = 7
		});
	}

	[Fact]
	public void SkillDialogListsStagesUpToTheFirstLockedAndASkillShowsItsScaledBenefitsAndUnlockLevel()
	{
		DragonKnightSkillStageRenderer stage = Prefab<DragonKnightSkillStageRenderer>("Test/SkillStage");
		DragonKnightSkillItemRenderer item = Prefab<DragonKnightSkillItemRenderer>("Test/SkillItem");
		item.skillTexture.transform.SetParent(item.skillItemNode.transform, false);
		stage.itemPrefab = item.gameObject;
		Prefab<DragonKnightSkillDlg>(UIManager.DIALOG_ROOT + "DragonKnight/DragonKnightSkillDlg").itemPrefab = stage.gameObject;
		DragonKnightSkillDlg dlg = (DragonKnightSkillDlg)UIManager.inst.OpenDlg("DragonKnight/DragonKnightSkillDlg");

		// Level 6: stage 1 is open, stage 2 (from level 10) is shown locked, stage 3 is not shown.
		DragonKnightSkillStageRenderer[] stages = dlg.grid.GetComponentsInChildren<DragonKnightSkillStageRenderer>();
		Assert.Equal(2, stages.Length);
		Assert.Equal(new[] { "Lv. 6/10", "Lv. 6/10" }, Texts(stages[0].GetComponentsInChildren<DragonKnightSkillItemRenderer>().Select(i => i.skillStateText)));
		DragonKnightSkillItemRenderer locked = Assert.Single(stages[1].GetComponentsInChildren<DragonKnightSkillItemRenderer>());
		Assert.Equal("Locked", locked.skillStateText.text);
		Assert.Equal(Color.grey, locked.skillTexture.color);
		Assert.Equal("dk_skill_endurance", locked.skillTexture.mainTexture.name);

		// Its benefits per level times the knight's level 6 (below the stage's 20); then the unlock text.
		locked.OnSkillItemClicked();
		DragonKnightSkillInfoPopup info = (DragonKnightSkillInfoPopup)UIManager.inst.OpenPopups.Last();
		Assert.Equal("Endurance", info.skillName.text);
		Assert.Equal(new[] { "Dungeon stamina +6%", "Knight attack +6%" }, Texts(info.benefitContent.table.GetComponentsInChildren<UILabel>()));
		Frames(1);
		Assert.Equal("Unlocks at level 10", info.additionDescText.text);
		Assert.Equal(Color.red, info.additionDescText.color);
		Assert.Equal(300, info.table.transform.localPosition.x);

		// Shown again, it has the same rows, not more.
		UIManager.inst.OpenDlg("DragonKnight/DragonKnightSkillDlg");
		Frames(1);
		Assert.Equal(2, ((DragonKnightSkillDlg)UIManager.inst.CurrentDialog).grid.GetComponentsInChildren<DragonKnightSkillStageRenderer>().Length);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LevelUpPopupShowsTheNewLevelAndTheKnightsPreview()
	{
		DragonKnightLevelUpPopup popup = (DragonKnightLevelUpPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightLevelUpPopup",
			new DragonKnightLevelUpPopup.Parameter { dragonKnightData = Dk(10001) });
		Assert.Equal("LEVEL 6", popup.m_Level.text);
		Assert.Equal("lord_level_up_banner", popup.m_Banner.mainTexture.name);
		Assert.Null(popup.m_Preview.transform.parent);
		Assert.NotNull(popup.m_Preview.transform.Find("male(Clone)"));
		Assert.Equal("sfx_ui_dragon_levelup", AudioManager.Instance.LastSound);
		GameObject preview = popup.m_Preview.gameObject;
		popup.OnClosePressed();
		Frames(1);
		Assert.True(preview == null);
	}

	[Fact]
	public void PvpSplashShowsBothKnightsAndStartsTheBattleAfterTheFirstTimeTutorial()
	{
		PlayerPrefs.DeleteKey("Tutorial_pvp_dragon_rider");
		TutorialManager.Instance.IsRunning = false;
		RoundPlayerMoral me = new RoundPlayerMoral { PlayerId = 1, Health = 100 };
		RoundPlayerEvil rival = new RoundPlayerEvil { PlayerId = 2, Health = 100 };
		rival.Animation = new GameObject("female").AddComponent<Animation>();
		BattleManager.Instance.Setup(new List<RoundPlayer> { me, rival });

		DragonKnightPVPSplashPopup.Parameter parameter = new DragonKnightPVPSplashPopup.Parameter { target = DBManager.inst.DB_User.Get(10002), targetDK = Dk(10002) };
		DragonKnightPVPSplashPopup splash = (DragonKnightPVPSplashPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPSplashPopup", parameter);
		Assert.Equal(new[] { "Aldric", "(OAK)Brenna", "Lancelot", "Morgana" }, Texts(new[] { splash.m_LeftUser.m_UserName, splash.m_RightUser.m_UserName, splash.m_LeftDK.m_DKName, splash.m_RightDK.m_DKName }));
		Assert.Equal("player_portrait_2", splash.m_LeftUser.m_UserIcon.mainTexture.name);
		Assert.Equal("brenna", splash.m_RightUser.m_UserIcon.mainTexture.name);
		Assert.Equal("dragon_knight_image_0", splash.m_RightDK.m_DKPortrait.mainTexture.name);

		// The first time, the tutorial runs; the battle starts when it ends, and at once afterwards.
		splash.OnStartGame();
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.True(TutorialManager.Instance.IsRunning);
		Assert.Null(BattleManager.Instance.Trigger);
		NewTutorial.Instance.Finish();
		Assert.Same(me, BattleManager.Instance.Trigger);
		BattleManager.Instance.Setup(new List<RoundPlayer> { me, rival });
		NewTutorial.Instance.Finish();
		Assert.Null(BattleManager.Instance.Trigger);
		((DragonKnightPVPSplashPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPSplashPopup", parameter)).OnStartGame();
		Assert.Same(me, BattleManager.Instance.Trigger);
	}

	[Fact]
	public void PvpResultShowsBothSidesAndOpensTheComparisonOfTalentsBenefitsAndEquipment()
	{
		ComparisonPrefab();
		DragonKnightPVPResultPopup result = OpenResult(10002);
		Assert.Equal("sfx_dragon_knight_pvp_win", AudioManager.Instance.LastSound);
		Assert.Equal("dragon_knight_pvp_result_win", result.m_Result.mainTexture.name);
		Assert.Equal("Rounds: 7", result.m_TotalRound.text);
		DragonKnightPVPResultPanel left = result.m_LeftPanel;
		DragonKnightPVPResultPanel right = result.m_RightPanel;
		Assert.Equal(new[] { "Aldric", "Victory", "Lancelot", "Level 6", "Damage: 120", "Healing: 30" },
			Texts(new[] { left.m_UserName, left.m_Result, left.m_DKName, left.m_Level, left.m_Damage, left.m_Heal }));
		Assert.Equal(new[] { "(OAK)Brenna", "Defeat", "Level 8", "Damage: 90" }, Texts(new[] { right.m_UserName, right.m_Result, right.m_Level, right.m_Damage }));
		Assert.Equal((Color)new Color32(255, 38, 16, 255), right.m_Result.color);
		Assert.Equal("dk_portrait_female", right.m_DKIcon.mainTexture.name);

		// The opponent's talents come from the server, mine from my learned talents.
		result.OnCompare();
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
		Assert.Equal(new[] { "Knight attack", "Knight defense" }, Texts(myRows.Select(r => r.m_BenefitName)));
		Assert.Equal(new[] { "+10%", "+0" }, Texts(myRows.Select(r => r.m_BenefitValue)));
		Assert.Equal(new[] { "+15%", "+20" }, Texts(theirRows.Select(r => r.m_BenefitValue)));
		Assert.True(myRows.All(r => r.Down.activeSelf && !r.Up.activeSelf));
		Assert.True(theirRows.All(r => r.Up.activeSelf && !r.Down.activeSelf));
		Assert.Equal((Color)new Color32(67, 224, 36, 255), theirRows[0].m_BenefitValue.color);
		Assert.Same(theirs.m_Guard.transform, theirs.m_Table.transform.GetChild(theirs.m_Table.transform.childCount - 1));

		// Only the opponent wears a helmet.
		DragonKnightEquipmentSlot helmet = theirs.m_EquipmentSlots[0];
		Assert.True(helmet.transform.Find("m_Equipped").gameObject.activeSelf);
		Assert.Equal("knight_helmet", helmet.transform.Find("m_ItemIcon").GetComponent<UITexture>().mainTexture.name);
		Assert.Null(mine.m_EquipmentSlots[0].transform.Find("m_ItemIcon").GetComponent<UITexture>().mainTexture);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ComparisonIsNotOpenedForAnUnknownOpponentAndShowsANoBenefitRowAndFlippedArrowsForCosts()
	{
		ComparisonPrefab();
		DBManager.inst.UpdateDatas(new Hashtable { { "user", new ArrayList { new Hashtable { { "uid", 10003 }, { "name", "Kay" } } } },
			{ "dragon_knight", new ArrayList { Knight(10003, 1, 0, "Kay", new Hashtable { { "dk87", 1 } }) } } }, null);
		OpenResult(10003).OnCompare();
		Frames(2);
		Assert.IsType<DragonKnightPVPResultPopup>(UIManager.inst.OpenPopups.Last());

		// Only left-out benefits on both sides: one "no benefit" row.
		DragonKnightPVPComparisonPopup comparison = (DragonKnightPVPComparisonPopup)UIManager.inst.OpenPopup(Comparison,
			new DragonKnightPVPComparisonPopup.Parameter { sourceDK = Dk(10003), targetDK = Dk(10003) });
		Transform table = comparison.m_SourcePanel.m_Table.transform;
		Assert.Equal(new[] { "m_NoBenefit(Clone)", "m_Guard" }, Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).name));

		// Of two costs (negative), the lower is the better; equal values show no arrow, in grey.
		DragonKnightPVPBenefitRenderer row = ((GameObject)Object.Instantiate(Resources.Load("Test/DragonKnightPVPBenefitRenderer"))).GetComponent<DragonKnightPVPBenefitRenderer>();
		PropertyDefinition cost = ConfigManager.inst.DB_Properties["prop_food_cost_percent"];
		row.SetData(cost, -0.05f, -0.03f);
		Assert.Equal(new[] { true, false }, new[] { row.Up.activeSelf, row.Down.activeSelf });
		Assert.Equal("-5%", row.m_BenefitValue.text);
		row.SetData(cost, -0.05f, -0.05f);
		Assert.Equal(new[] { false, false }, new[] { row.Up.activeSelf, row.Down.activeSelf });
		Assert.Equal((Color)new Color32(207, 207, 207, 255), row.m_BenefitValue.color);
	}

	[Fact]
	public void SplashStartsNoBattleWhileAnotherTutorialRunsAndStartsAtOnceWhenTutorialsAreSkipped()
	{
		PlayerPrefs.DeleteKey("Tutorial_pvp_dragon_rider");
		RoundPlayerMoral me = new RoundPlayerMoral { PlayerId = 1, Health = 100 };
		RoundPlayerEvil rival = new RoundPlayerEvil { PlayerId = 2, Health = 100 };
		rival.Animation = new GameObject("female").AddComponent<Animation>();
		BattleManager.Instance.Setup(new List<RoundPlayer> { me, rival });
		DragonKnightPVPSplashPopup.Parameter parameter = new DragonKnightPVPSplashPopup.Parameter { target = DBManager.inst.DB_User.Get(10002), targetDK = Dk(10002) };

		TutorialManager.Instance.IsRunning = true;
		((DragonKnightPVPSplashPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPSplashPopup", parameter)).OnStartGame();
		TutorialManager.Instance.Finish();
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Null(BattleManager.Instance.Trigger);
		Assert.Equal(string.Empty, NewTutorial.Instance.GetRecordPoint("Tutorial_pvp_dragon_rider"));

		NewTutorial.skipTutorial = true;
		((DragonKnightPVPSplashPopup)UIManager.inst.OpenPopup("DragonKnight/DragonKnightPVPSplashPopup", parameter)).OnStartGame();
		NewTutorial.skipTutorial = false;
		Assert.Same(me, BattleManager.Instance.Trigger);
		Assert.False(TutorialManager.Instance.IsRunning);
	}
}
