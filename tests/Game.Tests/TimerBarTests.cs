/*
 * Checks the countdown bars the city shows over buildings for running jobs. The constructor adds a
 * barracks and a hospital to the server's city map before each test. AddJob adds a job that began
 * ten seconds before the server's time and ends the given number of seconds after it, tied to a
 * building id. Bars collects only bars active in the hierarchy, so hidden bars do not count.
 */
using System.Collections;
using System.Linq;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class TimerBarTests : GameTest
{
	/// <summary>
	/// Server time that every job start and end is placed around.
	/// </summary>
	static readonly long Now = (long)GameServer.Instance.State["time"];

	public TimerBarTests()
	{
		JArray buildings = GameServer.Instance.Table("city_map");
		buildings.Add(JObject.Parse("{'building_id': 1, 'type': 'barracks', 'level': 1}"));
		buildings.Add(JObject.Parse("{'building_id': 2, 'type': 'hospital', 'level': 1}"));
	}

	static void AddJob(long id, string jobEvent, int seconds, long buildingId)
	{
		JObject job = JObject.FromObject(new { job_id = id, @event = jobEvent, start_time = Now - 10, end_time = Now + seconds });
		job["data"] = JObject.FromObject(new { building_id = buildingId });
		GameServer.Instance.Table("job").Add(job);
	}

	static CityTimerbar[] Bars()
	{
		return Object.FindObjectsOfType<CityTimerbar>().Where(b => b.gameObject.activeInHierarchy).ToArray();
	}

	[Fact]
	public void RunningJobShowsATickingBarOverItsBuildingUntilItEnds()
	{
		// Four seconds left, so the bar ends within the test's frames.
		AddJob(900, "JOB_TRAIN_TROOP", 4, 1);
		Boot();
		Frames(3);
		CityTimerbar bar = Assert.Single(Bars());
		Assert.Equal("barracks_1", bar.transform.parent.name);
		Assert.Equal("Training", bar.targetLabel.text);
		string time = bar.timeLabel.text;
		float progress = bar.progressBar.value;
		Frames(30);
		Assert.NotEqual(time, bar.timeLabel.text);
		Assert.True(bar.progressBar.value > progress);
		RunUntil(() => Bars().Length == 0);
		Assert.Null(JobManager.Instance.GetJob(900));
		Assert.Empty(Errors);
	}

	[Fact]
	public void HealBarsGoOnEveryHospitalAndAWaitingBarAppearsWithItsBuilding()
	{
		// Building 0 ties the heal job to no single building, yet its bar goes over the hospital;
		// the research job has no university yet and shows no bar.
		AddJob(901, "JOB_HEALING_TROOPS", 600, 0);
		AddJob(902, "JOB_RESEARCH", 600, 0);
		Boot();
		Frames(3);
		Assert.Equal(new[] { "hospital_2" }, Bars().Select(b => b.transform.parent.name));
		// A new hospital rebuilds the heal bars; the university lets the research bar appear.
		DBManager.inst.UpdateDatas(new Hashtable { { "city_map", new ArrayList {
			new Hashtable { { "building_id", 3 }, { "type", "hospital" } },
			new Hashtable { { "building_id", 4 }, { "type", "university" } } } } }, null);
		Frames(1);
		Assert.Equal(new[] { "hospital_2", "hospital_3", "university_4" }, Bars().Select(b => b.transform.parent.name).OrderBy(n => n));
		// Each bar gets a panel depth of its own.
		Assert.Equal(new[] { 1, 2, 3 }, Bars().Select(b => b.GetComponent<UIPanel>().depth).OrderBy(d => d));
		// The server ends a job: its bar goes.
		DBManager.inst.UpdateDatas(null, new Hashtable { { "job", new ArrayList { 902 } } });
		Assert.Equal(2, Bars().Length);
	}
}
