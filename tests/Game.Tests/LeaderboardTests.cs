/*
 * Drives the leaderboard dialogs in the booted game. OpenMenu opens the player's own profile and
 * taps its Leaderboard button. OpenBoard picks a category option and waits for the board's request
 * and reply. Options and Rows read the children of whichever dialog is current, so they are called
 * only while the matching dialog is on top. Tests change the fake GameServer's tables or state
 * before Boot, so the replies carry that data, and they check what the server received.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
	static void Click(Component c)
	{
		c.GetComponent<UIButton>().Click();
	}

	static OptionItem[] Options()
	{
		// Reads whichever dialog is current, so it returns the menu's options only while the menu
		// is on top.
		return UIManager.inst.CurrentDialog.GetComponentsInChildren<OptionItem>();
	}

	/// <summary>
	/// The rows in the order the table lays them out.
	/// </summary>
	static LeaderDetailItem[] Rows()
	{
		return UIManager.inst.CurrentDialog.GetComponentsInChildren<LeaderDetailItem>();
	}

	/// <summary>
	/// The menu of the boards, opened by the own profile's Leaderboard button.
	/// </summary>
	static LeaderBoardDlg OpenMenu()
	{
		UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlg", null, true, true, true);
		// Two frames pass before the profile's button is looked up.
		Frames(2);
		Click(UIManager.inst.CurrentDialog.transform.Find("LeaderBoardButton"));
		return (LeaderBoardDlg)UIManager.inst.CurrentDialog;
	}

	static LeaderBoardDetailDlg OpenBoard(int category)
	{
		OpenMenu();
		Click(Options()[category]);
		// Three frames let the board's request be answered and its rows be laid out.
		Frames(3);
		return (LeaderBoardDetailDlg)UIManager.inst.CurrentDialog;
	}

	[Fact]
	public void MenuOpensARankingInRankOrderWithTheOwnEntryThenGoesBackAndCloses()
	{
		Boot();
		Assert.Equal("LEADERBOARDS", OpenMenu().title.text);
		Assert.Equal(7, Options().Length);
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_PLAYER_POWER);
		Assert.Equal("Player:loadUserLeaderboard", GameServer.Instance.Received.Last().Key);
		Assert.Equal("power", (string)GameServer.Instance.Received.Last().Value["category"]);
		Assert.Equal("INDIVIDUAL POWER", board.titleLabel.text);
		LeaderDetailItem[] rows = Rows();
		// Rows come in rank order. The alliance member's name carries the acronym, and the
		// player's own row (rank 7) comes last.
		Assert.Equal(new[] { "Brenna", "(OAK)Corwin", "Aldric" }, rows.Select(r => r.Name.text));
		Assert.Equal(new[] { "30,500", "21,000", "12,000" }, rows.Select(r => r.Fighting.text));
		Assert.True(rows[0].texture.gameObject.activeSelf);
		Assert.Equal("7", rows[2].rank.text);
		Assert.Equal("7", board.myRank.text);
		Assert.True(board.normalTitle.activeSelf);

		// Back on the menu, its rows are refilled from its pool, in their order.
		Click(board.backBt);
		// After going back, the menu is refilled in the same order, and the count is still 7, with
		// no leftover rows.
		Assert.Equal(new[] { "ALLIANCE POWER", "ALLIANCE KILLS", "INDIVIDUAL POWER" }, Options().Take(3).Select(o => o.optText.text));
		Assert.Equal(7, Options().Length);
		Click(Options()[OptionItem.CATEGORY_PLAYER_POWER]);
		Frames(3);
		Click(((LeaderBoardDetailDlg)UIManager.inst.CurrentDialog).closeBt);
		// Close on the board empties the whole dialog stack, not only back to the menu.
		Assert.Equal(0, UIManager.inst.dialogStackCount);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ARowTakenFromThePoolGoesWhereANewRowWould()
	{
		Boot();
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_PLAYER_POWER);
		GameObject table = board.tabel.gameObject;
		// Two rows are taken and released, then one more is taken and released, then two are taken
		// again. Whichever released objects they reuse, they end up as the table's last two
		// children, where new rows would go.
		GameObjectPool pool = new GameObjectPool();
		pool.Initialize(board.itemTemplate, table);
		GameObject[] rows = { pool.AddChild(table), pool.AddChild(table) };
		pool.Release(rows[0]);
		pool.Release(rows[1]);
		pool.Release(pool.AddChild(table));
		GameObject[] again = { pool.AddChild(table), pool.AddChild(table) };
		Assert.Equal(new[] { table.transform.childCount - 2, table.transform.childCount - 1 }, again.Select(r => r.transform.GetSiblingIndex()));
	}

	[Fact]
	public void PlayerRowPopupBlocksUnblocksOpensMailAndProfileAndAnAllianceRowOpensTheAlliance()
	{
		// The alliance is added before Boot, so the server has row 301 when the popup and the
		// alliance dialog ask for it.
		GameServer.Instance.Table("alliance").Add(JObject.Parse("{ \"alliance_id\": 301, \"name\": \"Oakenshield\", \"acronym\": \"OAK\" }"));
		Boot();
		OpenBoard(OptionItem.CATEGORY_PLAYER_POWER);
		Click(Rows()[1]);
		LeaderBoardPlayerInfo info = (LeaderBoardPlayerInfo)UIManager.inst.OpenPopups.Single();
		Assert.Equal("Oakenshield", info.allianceName.text);
		// The popup shows the power without the thousands separator that the row uses.
		Assert.Equal("21000", info.playerPower.text);
		Assert.True(info.symbol.gameObject.activeSelf);
		Click(info.blockBtn);
		Frames(2);
		// Row 1 is the player with uid 10003. Blocking adds that uid, and the label switches to
		// UNBLOCK.
		Assert.Contains(10003L, DB.DBManager.inst.DB_Contacts.blocking);
		Assert.Equal("UNBLOCK", info.blockLabel.text);
		Click(info.blockBtn);
		Frames(2);
		Assert.Empty(DB.DBManager.inst.DB_Contacts.blocking);
		Assert.Equal("BLOCK", info.blockLabel.text);

		Click(info.emailBtn);
		// Mail closes the popup and makes the compose dialog current; BackToPreDlg returns to the
		// board.
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.IsType<MailComposeDlg>(UIManager.inst.CurrentDialog);
		UIManager.inst.BackToPreDlg();
		Click(Rows()[0]);
		Click(((LeaderBoardPlayerInfo)UIManager.inst.OpenPopups.Single()).lookupBtn);
		Assert.Empty(UIManager.inst.OpenPopups);
		Frames(2);
		Assert.Equal("Brenna", ((PlayerProfileDlgDetail)UIManager.inst.CurrentDialog).info.nameValue.text);

		UIManager.inst.CloseDlg();
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_ALLIANCE_POWER);
		// The player has no alliance, so 0 is sent as alliance_id, and the tip says the player is
		// not ranked.
		Assert.Equal(0, (long)GameServer.Instance.Received.Last().Value["alliance_id"]);
		Assert.Equal("You are not ranked yet.", board.tip.text);
		Click(Rows().Single());
		Frames(2);
		Assert.IsType<AllianceJoinAndApplyDialog>(UIManager.inst.CurrentDialog);
		// Opening the row's alliance also stores its name in the database.
		Assert.Equal("Oakenshield", DB.DBManager.inst.DB_Alliance.Get(301).allianceName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LevelBoardRowsShowTheirLevelUnderTheLevelHeader()
	{
		// The state is set before Boot, so the lord_level board's reply holds just this one rank.
		GameServer.Instance.State["leaderboards"]["player"]["lord_level"] = JObject.Parse("{ \"ranks\": [ { \"uid\": 10002, \"name\": \"Brenna\", \"lord_level\": 30, \"score\": 4500, \"rank\": 1 } ] }");
		Boot();
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_LORD_LEVEL);
		Assert.Equal("lord_level", (string)GameServer.Instance.Received.Last().Value["category"]);
		// The level board shows its own header instead of the normal one.
		Assert.True(board.dragonTitle.activeSelf);
		Assert.False(board.normalTitle.activeSelf);
		Assert.Equal("30", Rows().Single().Level.text);
		// A player's row shows the player's icon, not an alliance symbol.
		Assert.False(Rows().Single().symbol.gameObject.activeSelf);
		Assert.True(Rows().Single().playerIcon.activeSelf);
	}
}
