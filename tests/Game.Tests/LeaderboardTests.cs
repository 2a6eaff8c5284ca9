using System.Linq;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class LeaderboardTests : SceneTest
{
	// The dialogs' prefabs: row templates and buttons wired to their handlers, as in the editor.
	public LeaderboardTests()
	{
		PlayerData.inst.uid = 10001;
		I2.Loc.LocalizationManager.GlobalSources = new[] { Preloader.GameLanguageSource };
		LeaderBoardDlg menu = Prefab<LeaderBoardDlg>(UIManager.DIALOG_ROOT + "LeaderBoard/LeaderBoardDlg");
		menu.itemTemplate = Button(Prefab<OptionItem>("Test/OptionItem"), "OnOptionItemClicked").gameObject;
		LeaderBoardDetailDlg detail = Prefab<LeaderBoardDetailDlg>(UIManager.DIALOG_ROOT + "LeaderBoard/LeaderBoardDetailDlg");
		detail.itemTemplate = Button(Prefab<LeaderDetailItem>("Test/LeaderDetailItem"), "OnItemClicked").gameObject;
		Button(detail, "OnBckBtnClicked", detail.backBt);
		Button(detail, "OnCloseBtnClicked", detail.closeBt);
		LeaderBoardPlayerInfo info = Prefab<LeaderBoardPlayerInfo>(UIManager.POPUP_ROOT + "LeaderBoard/LeaderBoardPlayerInfo");
		Button(info, "OnBlockBtnClicked", info.blockBtn);
		Button(info, "OnLookUpBtnClicked", info.lookupBtn);
		Button(info, "OnEmailBtnClicked", info.emailBtn);
	}

	static T Prefab<T>(string path) where T : Component
	{
		return Resources.RegisterPrefab(path, typeof(T)).GetComponent<T>();
	}

	static T Button<T>(T target, string method, Component on = null) where T : MonoBehaviour
	{
		GameObject go = (on ?? target).gameObject;
		(go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>()).onClick.Add(new EventDelegate(target, method));
		return target;
	}

	static void Click(Component c)
	{
		c.GetComponent<UIButton>().Click();
	}

	static OptionItem[] Options()
	{
		return UIManager.inst.CurrentDialog.GetComponentsInChildren<OptionItem>();
	}

	static LeaderDetailItem[] Rows()
	{
		return UIManager.inst.CurrentDialog.GetComponentsInChildren<LeaderDetailItem>().OrderBy(r => r.name).ToArray();
	}

	static LeaderBoardDetailDlg OpenBoard(int category)
	{
		UIManager.inst.OpenDlg("LeaderBoard/LeaderBoardDlg");
		Click(Options()[category]);
		Frames(3);
		return (LeaderBoardDetailDlg)UIManager.inst.CurrentDialog;
	}

	[Fact]
	public void MenuListsTheCategoriesAndOneOpensItsBoard()
	{
		LeaderBoardDlg menu = (LeaderBoardDlg)UIManager.inst.OpenDlg("LeaderBoard/LeaderBoardDlg");
		Assert.Equal("LEADERBOARDS", menu.title.text);
		Assert.Equal(7, Options().Length);
		Assert.Equal("INDIVIDUAL POWER", Options()[2].optText.text);
		Click(Options()[0]);
		Assert.IsType<LeaderBoardDetailDlg>(UIManager.inst.CurrentDialog);
		Frames(2);
		Assert.Equal("Alliance:loadAllianceLeaderboard", GameServer.Instance.Received.Last().Key);
		JObject request = GameServer.Instance.Received.Last().Value;
		Assert.Equal("power", (string)request["category"]);
		Assert.Equal(0, (long)request["alliance_id"]);
	}

	[Fact]
	public void BoardShowsItsRowsAndOwnEntryThenGoesBackAndCloses()
	{
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_PLAYER_POWER);
		Assert.Equal("Player:loadUserLeaderboard", GameServer.Instance.Received.Last().Key);
		Assert.Equal("INDIVIDUAL POWER", board.titleLabel.text);
		LeaderDetailItem[] rows = Rows();
		Assert.Equal(new[] { "Brenna", "(OAK)Corwin", "Aldric" }, rows.Select(r => r.Name.text));
		Assert.Equal(new[] { "30,500", "21,000", "12,000" }, rows.Select(r => r.Fighting.text));
		Assert.True(rows[0].texture.gameObject.activeSelf);
		Assert.Equal("7", rows[2].rank.text);
		Assert.Equal("7", board.myRank.text);
		Assert.True(board.normalTitle.activeSelf);

		Click(board.backBt);
		Assert.IsType<LeaderBoardDlg>(UIManager.inst.CurrentDialog);
		Assert.Equal(7, Options().Length);
		Click(Options()[OptionItem.CATEGORY_PLAYER_POWER]);
		Frames(3);
		Assert.Equal(3, Rows().Length);
		Click(((LeaderBoardDetailDlg)UIManager.inst.CurrentDialog).closeBt);
		Assert.Equal(0, UIManager.inst.dialogStackCount);
	}

	[Fact]
	public void PlayerRowPopupBlocksUnblocksAndOpensProfileAndMail()
	{
		OpenBoard(OptionItem.CATEGORY_PLAYER_POWER);
		Click(Rows()[1]);
		LeaderBoardPlayerInfo info = (LeaderBoardPlayerInfo)UIManager.inst.OpenPopups.Single();
		Assert.Equal("(OAK)Corwin", info.playerName.text);
		Assert.Equal("Oakenshield", info.allianceName.text);
		Assert.Equal("21000", info.playerPower.text);
		Assert.True(info.symbol.gameObject.activeSelf);

		Click(info.blockBtn);
		Frames(2);
		Assert.Contains(10003L, DB.DBManager.inst.DB_Contacts.blocking);
		Assert.Equal("UNBLOCK", info.blockLabel.text);
		Click(info.blockBtn);
		Frames(2);
		Assert.Equal("Contacts:unblock", GameServer.Instance.Received.Last().Key);
		Assert.Empty(DB.DBManager.inst.DB_Contacts.blocking);
		Assert.Equal("BLOCK", info.blockLabel.text);

		Click(info.emailBtn);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.IsType<MailComposeDlg>(UIManager.inst.CurrentDialog);
		UIManager.inst.BackToPreDlg();
		Click(Rows()[1]);
		Click(((LeaderBoardPlayerInfo)UIManager.inst.OpenPopups.Single()).lookupBtn);
		Assert.IsType<PlayerProfileDlgDetail>(UIManager.inst.CurrentDialog);
		Assert.Equal(10003, (long)GameServer.Instance.Received.Last().Value["target_uid"]);
		Assert.Empty(UIManager.inst.OpenPopups);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AllianceRowOpensTheAllianceAndNoOwnEntryShowsTheNotice()
	{
		GameServer.Instance.Table("alliance").Add(JObject.Parse("{ \"alliance_id\": 301, \"name\": \"Oakenshield\", \"acronym\": \"OAK\" }"));
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_ALLIANCE_POWER);
		Assert.True(board.noJoinAllian.activeSelf);
		Assert.Equal("You are not ranked yet.", board.tip.text);
		LeaderDetailItem row = Rows().Single();
		Assert.True(row.symbol.gameObject.activeSelf);
		Click(row);
		Frames(2);
		Assert.IsType<AllianceJoinAndApplyDialog>(UIManager.inst.CurrentDialog);
		Assert.Equal(301, (long)GameServer.Instance.Received.Last().Value["alliance_id"]);
		Assert.Equal("Oakenshield", DB.DBManager.inst.DB_Alliance.Get(301).allianceName);
	}

	[Fact]
	public void LevelBoardRowsShowTheirLevelUnderTheLevelHeader()
	{
		GameServer.Instance.State["leaderboards"]["player"]["lord_level"] = JObject.Parse("{ \"ranks\": [ { \"uid\": 10002, \"name\": \"Brenna\", \"lord_level\": 30, \"score\": 4500, \"rank\": 1 } ] }");
		LeaderBoardDetailDlg board = OpenBoard(OptionItem.CATEGORY_LORD_LEVEL);
		Assert.Equal("lord_level", (string)GameServer.Instance.Received.Last().Value["category"]);
		Assert.True(board.dragonTitle.activeSelf);
		Assert.False(board.normalTitle.activeSelf);
		Assert.Equal("30", Rows().Single().Level.text);
	}
}
