/*
 * Drives the achievement list in a booted game against a server table seeded with three records,
 * and checks what each row shows, how rows follow database updates and the once-a-second refresh,
 * and what a claim sends and shows. xUnit builds a new instance for each test, so every test
 * starts from the same records: 101 claimed, 102 at value 3 and 201 at value 12. OpenList opens
 * the dialog and reads the rows from its container in child order; the tests treat index 0 as the
 * builder group and index 1 as the collector group.
 */
using System.Collections;
using System.Linq;
using DB;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	public AchievementTests()
	{
		// The records are added here, before each test calls Boot, so they already exist when the
		// game loads its data.
		JArray records = GameServer.Instance.Table("achievement");
		records.Add(JObject.Parse("{'achievement_id': 101, 'value': 2, 'claimed': true}"));
		records.Add(JObject.Parse("{'achievement_id': 102, 'value': 3}"));
		// Value 12 is past this step's target, and the list shows it as 10/10, capped at the
		// target, with the claim button up.
		records.Add(JObject.Parse("{'achievement_id': 201, 'value': 12}"));
	}

	/// <summary>
	/// Opens the list as the player's profile does.
	/// </summary>
	static AchievementItemRenderer[] OpenList()
	{
		AchievementDlg dlg = (AchievementDlg)UIManager.inst.OpenDlg("Achievement/AchievementDlg");
		return dlg.container.GetComponentsInChildren<AchievementItemRenderer>();
	}

	[Fact]
	public void ListShowsARowPerGroupFollowsTheDbAndRefreshesEachSecond()
	{
		Boot();
		AchievementItemRenderer[] rows = OpenList();
		// Three records make two rows: 101 and 102 share the builder group, which shows only its
		// newest entry.
		Assert.Equal(2, rows.Length);
		// The builder group is at its newest achievement, 102: one star earned of three.
		AchievementItemRenderer builder = rows[0];
		Assert.Equal(102, builder.AchievementId);
		Assert.Equal("Master Builder", builder.achievementName.text);
		Assert.Equal("Upgrade buildings 5 times", builder.desc.text);
		Assert.Equal("3/5", builder.progressContent.text);
		// 0.6 is 3 of 5; the third argument compares to three decimal places.
		Assert.Equal(0.6f, builder.progressValue.value, 3);
		Assert.Equal(new[] { true, false, false, false, false }, builder.stars.stars.Select(s => s.activeSelf));
		// The claim button stays hidden at 3/5 because the target is not reached.
		Assert.False(builder.claim.gameObject.activeSelf);
		Assert.Equal("Own 10 purple pieces of equipment", rows[1].desc.text);
		Assert.Equal("10/10", rows[1].progressContent.text);
		Assert.True(rows[1].claim.gameObject.activeSelf);

		// A null second table means nothing is removed. The group's current record becomes 103 at
		// 6, and the same row object is reused, so the earlier builder reference sees the change.
		DBManager.inst.UpdateDatas(new Hashtable { { "achievement", new ArrayList { new Hashtable { { "achievement_id", 103 }, { "value", 6 } } } } }, null);
		Assert.Equal(103, builder.AchievementId);
		Assert.Equal("6/10", builder.progressContent.text);
		Assert.Equal(2, builder.stars.stars.Count(s => s.activeSelf));

		// Progress counted on the client shows on the next second.
		DBManager.inst.DB_Achievements.Get(103).Value = 8;
		// Enough frames run to pass the next once-a-second refresh, because setting the value does
		// not update the label at once.
		Frames(31);
		Assert.Equal("8/10", builder.progressContent.text);

		// A reopened list shows each group once.
		UIManager.inst.CloseDlg();
		// One frame lets the closed dialog finish tearing down; the count of 2 then checks that
		// reopening does not add the rows twice.
		Frames(1);
		Assert.Equal(2, OpenList().Length);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ClaimSendsTheRequestAndShowsTheReward()
	{
		Boot();
		AchievementItemRenderer collector = OpenList()[1];
		// The click sends one request, and the last received message is read for both its name and
		// its body.
		collector.claim.Click();
		JObject request = GameServer.Instance.Received.Last().Value;
		Assert.Equal("Achievement:collectReward", GameServer.Instance.Received.Last().Key);
		Assert.Equal(201, (int)request["achievement_id"]);
		Assert.Equal(PlayerData.inst.cityId, (long)request["city_id"]);
		// Two frames let the server reply reach the database and then the row.
		Frames(2);
		Assert.True(DBManager.inst.DB_Achievements.Get(201).IsClaim);
		Assert.True(collector.finishGo.activeSelf);
		Assert.False(collector.claim.gameObject.activeSelf);
		// The reward popup is searched for scene-wide because it is not a child of the row.
		ItemRewardInfo reward = Object.FindObjectOfType<ItemRewardInfo>();
		Assert.Equal("x1", reward.count.text);
		Assert.Equal("item_speedup_1h", reward.icon.mainTexture.name);
		Assert.Equal("sfx_claim", AudioManager.Instance.LastSound);
		// The reward flies to the bag and is gone.
		Frames(50);
		Assert.Null(Object.FindObjectOfType<ItemRewardInfo>());
	}

	[Fact]
	public void ClaimedGroupOfMoreThanFiveStarsShowsItsCount()
	{
		Boot();
		// Raising the group's MaxStar to 7 makes the star row show a count label with the total.
		ConfigManager.inst.DB_AchievementMain.GetData(2).MaxStar = 7;
		AchievementItemRenderer collector = OpenList()[1];
		collector.claim.Click();
		Frames(2);
		// activeInHierarchy is checked so that a hidden parent would also fail the test.
		Assert.True(collector.stars.count.gameObject.activeInHierarchy);
		Assert.Equal("x7", collector.stars.count.text);
	}

	[Fact]
	public void RefusedClaimShowsNoReward()
	{
		Boot();
		AchievementItemRenderer collector = OpenList()[1];
		// With record 201 gone from the server, the claim is refused: the client record stays
		// unclaimed and no reward appears.
		GameServer.Instance.Record("achievement", "achievement_id", 201).Remove();
		collector.claim.Click();
		Frames(2);
		Assert.False(DBManager.inst.DB_Achievements.Get(201).IsClaim);
		Assert.Null(Object.FindObjectOfType<ItemRewardInfo>());
		// NotEqual is used rather than Null, because an earlier sound may still be the last one
		// played.
		Assert.NotEqual("sfx_claim", AudioManager.Instance.LastSound);
	}
}
