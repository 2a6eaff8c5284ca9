using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using Xunit;

public class WarReportTests : SceneTest
{
	const string Report = @"{
		""k"": ""1"", ""x"": ""640"", ""y"": ""1280"", ""disastrous"": false, ""is_attacker"": true, ""winner_uid"": ""7"",
		""resources"": { ""food"": ""12345"", ""ore"": ""800"" },
		""attacker"": { ""uid"": ""7"", ""name"": ""Aldric"", ""boosts_detail"": { ""tsp"": ""0.25"", ""iap"": ""0.1"", ""zzz"": ""1"" } },
		""defender"": { ""uid"": ""9"", ""name"": ""monster"" },
		""legend"": [ { ""uid"": ""7"", ""legend_id"": ""3"", ""level"": ""4"" }, { ""uid"": ""9"", ""legend_id"": ""5"" } ],
		""attacker_troop_detail"": [
			{ ""uid"": ""7"", ""name"": ""Aldric"", ""lord_level"": 12,
			  ""start_troops"": { ""infantry_t1"": ""100"", ""infantry_t2"": ""50"", ""cavalry_t1"": ""10"" },
			  ""end_troops"": { ""infantry_t1"": ""60"", ""infantry_t2"": ""50"" },
			  ""wounded_troops"": { ""infantry_t1"": ""30"" },
			  ""kill_troops"": { ""infantry_t1"": ""7"" } },
			{ ""uid"": ""8"", ""name"": ""Brenna"", ""start_troops"": { ""cavalry_t1"": ""20"" }, ""end_troops"": { ""cavalry_t1"": ""20"" } } ],
		""defender_troop_detail"": [] }";

	readonly WarReportContent report;

	public WarReportTests()
	{
		ConfigManager.inst.ClearData();
		ConfigManager.inst.Init();
		report = JsonReader.Deserialize<WarReportContent>(Report);
	}

	[Fact]
	public void ReportGivesTheOutcomeResourcesAndTroopTotals()
	{
		Assert.True(report.IsWinner());
		Assert.True(report.TargetIsMonster());
		List<IconData> rewards = new List<IconData>();
		report.SummarizeResourceReward(ref rewards);
		Assert.Equal(new[] { "+12.3K", "+0", "+800", "+0" }, rewards.ConvertAll(r => r.text));
		Assert.Equal("Texture/BuildingConstruction/ore_icon", rewards[2].iconPath);

		TroopDetail aldric = report.attacker_troop_detail[0];
		Assert.Equal(160, aldric.CalculateTroop());
		Assert.Equal(20, aldric.CalculateTroopLost());
		Assert.Equal(110, aldric.CalculateTroopSurvived());
		// (100 - 60) * 2 + (50 - 50) * 5 + (10 - 0) * 3
		Assert.Equal(110, aldric.CalculatePowerLost());
		Assert.Equal(180, report.CalculateAllTroop(report.attacker_troop_detail));
		Assert.Equal(50, report.CalculateAllTroopNotGood(report.attacker_troop_detail));

		Dictionary<string, Dictionary<string, List<SoldierInfo.Data>>> rows = new Dictionary<string, Dictionary<string, List<SoldierInfo.Data>>>();
		report.SummarizeAllTroopDetail(report.attacker_troop_detail, ref rows);
		List<SoldierInfo.Data> basic = rows["Aldric Lv.12"]["basic"];
		Assert.Equal(new[] { "II", "I", "I" }, basic.ConvertAll(d => d.level));
		Assert.Equal(new long[] { 0, 10, 10 }, basic.ConvertAll(d => d.dead));
		Assert.True(rows.ContainsKey("Brenna"));

		report.is_attacker = false;
		Assert.False(report.IsWinner());
	}

	[Fact]
	public void LeaderKeepsItsOwnLegendsAndListsItsBoostsByPriority()
	{
		report.attacker.SetLegend(report.legend);
		Assert.Equal("3", Assert.Single(report.attacker.legends)["legend_id"].ToString());

		List<BoostInfo.Data> boosts = new List<BoostInfo.Data> { new BoostInfo.Data() };
		report.attacker.SummarizeBoostDetail(ref boosts);
		Assert.Equal(new[] { "Infantry attack", "Training speed" }, boosts.ConvertAll(b => b.name));
		Assert.Equal(0.25f, boosts[1].enhance);
		Assert.True(boosts[0].ispercent);
	}

	[Fact]
	public void OverviewAndTroopsPageShowOneSide()
	{
		WarOverview overview = ((GameObject)Object.Instantiate(Resources.Load("Prefab/UI/Mail/WarOverview"))).GetComponent<WarOverview>();
		overview.SeedData(new WarOverview.Data { name = "Aldric", icon = "Texture/Portrait/portrait_1", x = "640", y = "1280", powerlost = 110, trooplost = 20, dsht = new Hashtable { { "level", 3 } } });
		Assert.Equal(" X: 640 Y: 1280", overview.position.text);
		Assert.Equal("-110", overview.powerlost.text);
		Assert.Equal("3", overview.dsc.labelLevel.text);
		Assert.False(overview.nodragonlbl.gameObject.activeSelf);
		overview.CreateParliament(new List<Hashtable> { new Hashtable { { "legend_id", 3 } }, new Hashtable { { "legend_id", 5 } } });
		Assert.Equal(130f, overview.parliaContainer.transform.GetChild(1).localPosition.x);

		TroopsPagePlayerInfo page = ((GameObject)Object.Instantiate(Resources.Load("Prefab/UI/Mail/TroopsPagePlayerInfo"))).GetComponent<TroopsPagePlayerInfo>();
		Frames(1);
		TroopInfo infantry = new TroopInfo { m_Name = "infantry" };
		TroopInfo cavalry = new TroopInfo { m_Name = "cavalry" };
		page.SetTroopData(new Dictionary<TroopInfo, KeyValuePair<int, int>>
		{
			{ infantry, new KeyValuePair<int, int>(100, 60) },
			{ new TroopInfo { m_Name = "infantry" }, new KeyValuePair<int, int>(50, 50) },
			{ cavalry, new KeyValuePair<int, int>(10, 0) },
		});
		Assert.Equal(new[] { "a", "b", "c", "d" }, new[] { 0, 1, 2, 3 }.Select(i => page.troopTable.transform.GetChild(i).name));
		Assert.Equal(110f / 160f, page.troopProgress.value, 4);
		page.SetPlayerInfo(new Hashtable { { "attacker", new Hashtable { { "end_power", "900" } } } }, true);
		Assert.Equal("Monster", page.labelName.text);
		Assert.Equal("900", page.currentPower.text);
		Assert.Equal("100", page.labelX.text);
	}
}

public class TroopStackTests : GameTest
{
	[Fact]
	public void TroopStackTakesItsClassMovesTheGarrisonAndCarries()
	{
		Boot();
		Unit infantry = new Unit("infantry", 2, 10);
		Assert.Equal("infantry_t2", infantry.Definition.ID);
		Assert.Equal("defense_vsinfantry", new Unit("defense_vsinfantry_t1", 5).Class);
		infantry.EnterCity();
		new Unit("cavalry_t1", 4).EnterCity();
		infantry.LeaveCity();
		Assert.Equal(0, PlayerData.inst.CityData.troops["infantry_t1"]);
		Assert.Equal(4, PlayerData.inst.CityData.troops["cavalry_t1"]);

		DB.DBManager.inst.UpdateDatas(new Hashtable { { "local_benefit", new ArrayList { new Hashtable { { "id", Property.INFANTRY_LOAD }, { "total", 0.5 } } } } }, null);
		Assert.Equal(900, infantry.GatherCapacity());
		Assert.Equal(0, new Unit("defense_vsinfantry_t1", 5).GatherCapacity());
	}
}
