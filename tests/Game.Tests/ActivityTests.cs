/*
 * Exercises a timed round event from its banner to its detail dialog by feeding the game
 * time_limit_activity records through database updates. BootWithEvent boots the game, pushes one
 * full record with times built from the server clock, and returns that record as the database
 * holds it. OpenDetail wraps the record in UI data and opens the dialog the way the banner does.
 * Update pushes a partial record, so later steps can change only the score, the round or the
 * sub_id. The tests check labels, countdown ticks, tab switching with rank popups, and when the
 * dialog closes itself.
 */
using System.Collections;
using System.Linq;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class ActivityTests : GameTest
{
	/// <summary>
	/// Boots, and the server tells of the timed event: round 2 of 5, ending in ten minutes, the whole
	/// event in a day, an hour and five seconds.
	/// </summary>
	static RoundActivityData BootWithEvent()
	{
		Boot();
		// Times are offsets from the server timestamp so the labels come out exact: 86400 + 3605
		// seconds is 1 day, 1 hour and 5 seconds, shown as 1d 01:00:05.
		int now = NetServerTime.inst.ServerTimestamp;
		Update(new Hashtable
		{
			{ "activity_id", 1 }, { "round", 2 }, { "sub_id", 501 }, { "round_end_time", now + 600 }, { "total_rounds", 5 },
			{ "stronghold_level", 12 }, { "score", 450 }, { "round_rank", 3 }, { "rank", 0 }, { "end_time", now + 86400 + 3605 }
		});
		return DBManager.inst.DB_TimeLimitActivity.Get(1);
	}

	static void Update(Hashtable record)
	{
		// The null second argument removes nothing; records to delete go in that slot instead, as
		// the last test does with id 1.
		DBManager.inst.UpdateDatas(new Hashtable { { "time_limit_activity", new ArrayList { record } } }, null);
	}

	/// <summary>
	/// Opens the event's details as its banner does.
	/// </summary>
	static ActivityDetailDlg OpenDetail(RoundActivityData data)
	{
		new RoundActivityUIData(data).DisplayActivityDetail();
		// The dialog opened by DisplayActivityDetail is read back from UIManager.
		return (ActivityDetailDlg)UIManager.inst.CurrentDialog;
	}

	static void ShowTabAndItsRankHistory(ActivityDetailDlg dlg, string tab)
	{
		// The tab is found by its toggle name and the history button by its button name, so
		// renaming either object in the prefab breaks this helper.
		dlg.GetComponentsInChildren<UIToggle>().First(t => t.name == tab).value = true;
		dlg.GetComponentsInChildren<UIButton>().First(b => b.name == "HistoryButton").Click();
	}

	[Fact]
	public void BannerCountsDownEachSecondAndOpensTheDetails()
	{
		RoundActivityData data = BootWithEvent();
		// The banner is built straight from its prefab, not opened through a dialog.
		ActivityADItem banner = ((GameObject)Object.Instantiate(Resources.Load("Prefab/UI/Activity/ActivityADItem"))).GetComponent<ActivityADItem>();
		banner.SetData(new RoundActivityUIData(data));
		Assert.Equal("event_might", banner.icon.texture.mainTexture.name);
		Assert.Equal("Ends in 1d 01:00:05", banner.timeLabel.text);
		// The test runs until the label changes and then expects exactly one second less, so each
		// tick must step the countdown by one second.
		RunUntil(() => banner.timeLabel.text != "Ends in 1d 01:00:05");
		Assert.Equal("Ends in 1d 01:00:04", banner.timeLabel.text);

		banner.GetComponent<UIButton>().Click();
		Assert.IsType<ActivityDetailDlg>(UIManager.inst.CurrentDialog);
		Assert.Empty(Errors);
	}

	[Fact]
	public void DetailShowsTheRoundSwitchesTabsAndOpensTheRankPopups()
	{
		RoundActivityData data = BootWithEvent();
		// Rank lists are keyed by activity id and round, with round 0 for the overall ranking;
		// they fill the stage popup and the overall popup in turn.
		GameServer.Instance.State["activity_ranks"] = JObject.Parse("{'1_2': [{'rank': 1, 'name': 'Brenna', 'score': 900}, {'rank': 3, 'name': 'Aldric', 'score': 450}], '1_0': [{'rank': 1, 'name': 'Brenna', 'score': 2400}]}");
		ActivityDetailDlg dlg = OpenDetail(data);
		Assert.Equal("Events", dlg.titalLabel.text);
		Assert.Equal("Stage 2/5 Builders' Stage", dlg.subTitleLabel.text);
		// Each value appears on two labels. The overall rank of 0 from the server is shown as ~.
		Assert.Equal(new[] { "My Points: 450", "My Points: 450", "Stage Rank: 3", "Stage Rank: 3", "Overall Rank: ~", "Overall Rank: ~" }, dlg.tabLabels.Select(l => l.text));
		// Stronghold 12 has the steps 200, 600 and 1200: 600 is next.
		Assert.True(dlg.tab1.activeSelf);
		// 450 points are measured against the next step, 600.
		Assert.Equal("450/600", dlg.stepReward.points.text);
		Assert.Equal("Earn points by building and training troops.", dlg.stepRequire.desc.text);

		// Each call selects a tab and opens that tab's rank history, so two calls leave two popups
		// open.
		ShowTabAndItsRankHistory(dlg, "Tab_1");
		Assert.True(dlg.tab2.activeSelf);
		ShowTabAndItsRankHistory(dlg, "Tab_2");
		Assert.False(dlg.tab2.activeSelf);
		Assert.True(dlg.tab3.activeSelf);
		Assert.Equal("~", dlg.totalRank.rank.text);
		// Two frames let both popups load their lists.
		Frames(2);
		TimeLimitActivityRankPopup[] popups = UIManager.inst.OpenPopups.Cast<TimeLimitActivityRankPopup>().ToArray();
		Assert.Equal("Stage Rank:", popups[0].title.text);
		Assert.Equal("1. Brenna 900\n3. Aldric 450", popups[0].list.text);
		Assert.Equal("1. Brenna 2400", popups[1].list.text);
		Assert.Empty(Errors);
	}

	[Fact]
	public void DetailGoesBackWhenANewRoundStartsOrTheEventEnds()
	{
		RoundActivityData data = BootWithEvent();
		OpenDetail(data);
		// New points of the same round leave it open.
		Update(new Hashtable { { "activity_id", 1 }, { "score", 500 } });
		Assert.IsType<ActivityDetailDlg>(UIManager.inst.CurrentDialog);
		// A new round with a new sub_id closes the dialog, unlike the score-only update before it.
		Update(new Hashtable { { "activity_id", 1 }, { "round", 3 }, { "sub_id", 502 } });
		Assert.Null(UIManager.inst.CurrentDialog);

		OpenDetail(data);
		// Deleting record 1 through the removal table also closes a reopened dialog.
		DBManager.inst.UpdateDatas(null, new Hashtable { { "time_limit_activity", new ArrayList { 1 } } });
		Assert.Null(UIManager.inst.CurrentDialog);
	}
}
