/*
 * Checks war-report handling in two test classes built on GameTest. WarReportTests deserializes
 * one fixed report JSON into a WarReportContent for each test, then checks the derived outcome,
 * resource rewards, troop sums and boost list. It also fills the troops page and overview prefabs
 * from the same JSON and checks the labels, rows and cells they create. TroopStackTests boots the
 * game and checks a Unit's id and class, moving it into and out of the city garrison, and its
 * gather capacity under a pushed benefit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using Xunit;

public class WarReportTests : GameTest
{
	/// <summary>
	/// Nearly every number is a string; only lord_level is a JSON number. Attacker uid 7 equals
	/// winner_uid. One legend belongs to uid 8, not to the attacker. Brenna has no lord_level and
	/// no wounded or kill troops, and the defender list is empty.
	/// </summary>
	const string Report = @"{
		""k"": ""1"", ""x"": ""640"", ""y"": ""1280"", ""disastrous"": false, ""is_attacker"": true, ""winner_uid"": ""7"",
		""resources"": { ""food"": ""12345"", ""ore"": ""800"" },
		""attacker"": { ""uid"": ""7"", ""name"": ""Aldric"", ""portrait"": ""2"", ""k"": ""2"", ""x"": ""311"", ""y"": ""74"", ""dragon"": { ""level"": ""3"" },
			""end_power"": ""900"", ""boosts_detail"": { ""tsp"": ""0.25"", ""iap"": ""0.1"", ""zzz"": ""1"" } },
		""defender"": { ""uid"": ""9"", ""name"": ""monster"", ""portrait"": ""0"", ""k"": ""1"", ""x"": ""640"", ""y"": ""1280"" },
		""legend"": [ { ""uid"": ""7"", ""legend_id"": ""3"", ""level"": ""4"" }, { ""uid"": ""8"", ""legend_id"": ""5"" } ],
		""attacker_troop_detail"": [
			{ ""uid"": ""7"", ""name"": ""Aldric"", ""lord_level"": 12,
			  ""start_troops"": { ""infantry_t1"": ""100"", ""infantry_t2"": ""50"", ""cavalry_t1"": ""10"" },
			  ""end_troops"": { ""infantry_t1"": ""60"", ""infantry_t2"": ""50"" },
			  ""wounded_troops"": { ""infantry_t1"": ""30"" },
			  ""kill_troops"": { ""infantry_t1"": ""7"" } },
			{ ""uid"": ""8"", ""name"": ""Brenna"", ""start_troops"": { ""cavalry_t1"": ""20"" }, ""end_troops"": { ""cavalry_t1"": ""20"" } } ],
		""defender_troop_detail"": [] }";

	readonly WarReportContent report;

	/// <summary>
	/// Config data is cleared and reloaded before the report is read, so each test starts from
	/// freshly loaded config. xUnit builds a new instance for every test, so a test that edits
	/// report does not affect the others.
	/// </summary>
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
		// There are four entries in a fixed order. Food 12345 is shortened to +12.3K, ore 800 sits
		// third as +800, and the two kinds missing from resources show +0.
		Assert.Equal(new[] { "+12.3K", "+0", "+800", "+0" }, rewards.ConvertAll(r => r.text));
		Assert.Equal("Texture/BuildingConstruction/ore_icon", rewards[2].iconPath);

		TroopDetail aldric = report.attacker_troop_detail[0];
		// 160 is the start total 100+50+10. 110 is the end total 60+50. 20 is the 50 troops that
		// did not survive minus the 30 wounded.
		Assert.Equal(160, aldric.CalculateTroop());
		Assert.Equal(20, aldric.CalculateTroopLost());
		Assert.Equal(110, aldric.CalculateTroopSurvived());
		// (100 - 60) * 2 + (50 - 50) * 5 + (10 - 0) * 3
		Assert.Equal(110, aldric.CalculatePowerLost());
		// 180 adds Brenna's 20 start troops to Aldric's 160.
		Assert.Equal(180, report.CalculateAllTroop(report.attacker_troop_detail));
		// 50 is Aldric's 160-110. Brenna keeps all 20 of her troops, so she adds 0.
		Assert.Equal(50, report.CalculateAllTroopNotGood(report.attacker_troop_detail));

		Dictionary<string, Dictionary<string, List<SoldierInfo.Data>>> rows = new Dictionary<string, Dictionary<string, List<SoldierInfo.Data>>>();
		// Rows are keyed by the name, with " Lv.12" added when lord_level is set. Inside each key
		// they are grouped by a category such as "basic".
		report.SummarizeAllTroopDetail(report.attacker_troop_detail, ref rows);
		List<SoldierInfo.Data> basic = rows["Aldric Lv.12"]["basic"];
		// Tier 2 comes before tier 1. Dead is start minus end minus wounded: infantry_t2 50-50=0,
		// infantry_t1 100-60-30=10, cavalry_t1 10-0=10.
		Assert.Equal(new[] { "II", "I", "I" }, basic.ConvertAll(d => d.level));
		Assert.Equal(new long[] { 0, 10, 10 }, basic.ConvertAll(d => d.dead));
		// Brenna has no lord_level, so her key is the bare name.
		Assert.True(rows.ContainsKey("Brenna"));

		// The report names the attacker's uid as winner, so the outcome follows is_attacker.
		report.is_attacker = false;
		Assert.False(report.IsWinner());
	}

	[Fact]
	public void LeaderKeepsItsOwnLegendsAndListsItsBoostsByPriority()
	{
		// Only entries whose uid matches the leader (7) are kept; uid 8's legend_id 5 is dropped.
		report.attacker.SetLegend(report.legend);
		Assert.Equal("3", Assert.Single(report.attacker.legends)["legend_id"].ToString());

		// The list starts with one placeholder entry, which does not survive the call. The "zzz"
		// key produces no entry, so exactly two boosts remain.
		List<BoostInfo.Data> boosts = new List<BoostInfo.Data> { new BoostInfo.Data() };
		report.attacker.SummarizeBoostDetail(ref boosts);
		Assert.Equal(new[] { "Infantry attack", "Training speed" }, boosts.ConvertAll(b => b.name));
		// The 0.25 value ends up on the second entry, "Training speed", after the infantry entry.
		Assert.Equal(0.25f, boosts[1].enhance);
		Assert.True(boosts[0].ispercent);
	}

	/// <summary>
	/// Instantiates a prefab from Resources and returns its component of type T.
	/// </summary>
	static T Open<T>(string prefab) where T : Component
	{
		return ((GameObject)Object.Instantiate(Resources.Load(prefab))).GetComponent<T>();
	}

	WarOverview Overview(TroopLeader side)
	{
		// Legends are filtered to this side before seeding, so mylegend holds only the side's own
		// legends.
		side.SetLegend(report.legend);
		WarOverview overview = Open<WarOverview>("Prefab/UI/Mail/WarOverview");
		overview.SeedData(new WarOverview.Data { name = side.name, icon = DB.UserData.GetPortraitIconPath(int.Parse(side.portrait)), setIcon = side.icon, x = side.x, y = side.y, dsht = side.dragon, mylegend = side.legends });
		return overview;
	}

	static string[] Cells(Transform row)
	{
		// Reads each TroopItemRenderer in the row's grid as "start/survived".
		return row.GetComponent<HorizontalTroopList>().grid.GetComponentsInChildren<TroopItemRenderer>().Select(c => c.startCount.text + "/" + c.survivedCount.text).ToArray();
	}

	[Fact]
	public void TroopsPageShowsEachSidesCoordinatesACellPerTroopAndTheNoLegendLabelOfASideWithout()
	{
		// The troops page reads the raw JSON as a Hashtable, not the typed report.
		Hashtable json = (Hashtable)Utils.Json2Object(Report, true);
		TroopsPagePlayerInfo mine = Open<TroopsPagePlayerInfo>("Prefab/UI/Mail/TroopsPagePlayerInfo");
		TroopsPagePlayerInfo theirs = Open<TroopsPagePlayerInfo>("Prefab/UI/Mail/TroopsPagePlayerInfo");
		// Lets the two new prefab instances run one frame before they are filled.
		Frames(1);
		// true fills the attacker side and false the defender side, which shows the defender's k,
		// x and y of 1, 640, 1280.
		mine.SetPlayerInfo(json, true);
		theirs.SetPlayerInfo(json, false);
		Assert.Equal(new[] { "900", "2", "311", "74", "1", "640", "1280" },
			new[] { mine.currentPower, mine.labelK, mine.labelX, mine.labelY, theirs.labelK, theirs.labelX, theirs.labelY }.Select(l => l.text));

		// A heading and a row for each kind of troop, a cell for each of its troops.
		TroopDetail aldric = report.attacker_troop_detail[0];
		Dictionary<TroopInfo, KeyValuePair<int, int>> troops = new Dictionary<TroopInfo, KeyValuePair<int, int>>();
		foreach (KeyValuePair<string, string> start in aldric.start_troops)
		{
			string end;
			aldric.end_troops.TryGetValue(start.Key, out end);
			// The name is the prefix before '_', so both infantry tiers share one class. A troop
			// missing from end_troops counts 0 survivors, as cavalry_t1 does.
			troops.Add(new TroopInfo { m_Name = start.Key.Split('_')[0] }, new KeyValuePair<int, int>(int.Parse(start.Value), int.Parse(end ?? "0")));
		}
		mine.SetTroopData(troops);
		Transform table = mine.troopTable.transform;
		// The table always holds four rows named a to d, one for each kind of troop.
		Assert.Equal(new[] { "a", "b", "c", "d" }, Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).name));
		// Row "b" gets the two infantry cells in start_troops order. Row "d" gets the cavalry
		// cell.
		Assert.Equal(new[] { "100/60", "50/50" }, Cells(table.Find("b")));
		Assert.Equal(new[] { "10/0" }, Cells(table.Find("d")));
		// The bar shows survived over started: 110/160 = 0.6875, compared to 4 decimal places.
		Assert.Equal(110f / 160f, mine.troopProgress.value, 4);

		// The monster's side has neither dragon nor legends.
		WarOverview attacker = Overview(report.attacker);
		Assert.Equal(" X: 311 Y: 74", attacker.position.text);
		Assert.Equal("3", attacker.dsc.labelLevel.text);
		Assert.False(attacker.nolegendlbl.gameObject.activeSelf);
		attacker.CreateParliament(report.legend);
		// The second parliament child is expected 130 units along x.
		Assert.Equal(130f, attacker.parliaContainer.transform.GetChild(1).localPosition.x);
		WarOverview defender = Overview(report.defender);
		// The defender (uid 9) has no dragon field and no legend entries, so both "none" labels
		// are shown.
		Assert.True(defender.nodragonlbl.gameObject.activeSelf);
		Assert.True(defender.nolegendlbl.gameObject.activeSelf);
	}
}

public class TroopStackTests : GameTest
{
	[Fact]
	public void TroopStackTakesItsClassMovesTheGarrisonAndCarries()
	{
		// Boots the game so PlayerData and DB exist before units touch the garrison.
		Boot();
		// Class and tier build the id: "infantry" plus tier 2 gives "infantry_t2". The class is
		// the id without its "_t" tier suffix.
		Unit infantry = new Unit("infantry", 2, 10);
		Assert.Equal("infantry_t2", infantry.Definition.ID);
		Assert.Equal("defense_vsinfantry", new Unit("defense_vsinfantry_t1", 5).Class);
		infantry.EnterCity();
		new Unit("cavalry_t1", 4).EnterCity();
		infantry.LeaveCity();
		Assert.Equal(0, PlayerData.inst.CityData.troops["infantry_t1"]);
		Assert.Equal(4, PlayerData.inst.CityData.troops["cavalry_t1"]);

		// Pushes an INFANTRY_LOAD local benefit of 0.5 through the DB update path. The infantry
		// stack then carries 900, and a defense stack carries 0.
		DB.DBManager.inst.UpdateDatas(new Hashtable { { "local_benefit", new ArrayList { new Hashtable { { "id", Property.INFANTRY_LOAD }, { "total", 0.5 } } } } }, null);
		Assert.Equal(900, infantry.GatherCapacity());
		Assert.Equal(0, new Unit("defense_vsinfantry_t1", 5).GatherCapacity());
	}
}
