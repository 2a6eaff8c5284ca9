/*
 * One entry of the category menu. SetInfo records the category id and fills in the icon and
 * localized label for it. A click hands the request action, its parameters, the id and the label
 * text to LeaderBoardDetailDlg, which sends the request itself. Ids 0 and 1 are alliance boards
 * and use the alliance action with the player's alliance id; every other id uses the player
 * action. The constants are ids, not display positions: 4 is lord level and 5 is player kills.
 */
using System.Collections;
using UI;
using UnityEngine;

public class OptionItem : MonoBehaviour
{
	private const string ICON_FOLDER_PATH = "Texture/LeaderboardIcons/";
	/// <summary>
	/// Ids 0 and 1 must stay the alliance categories, because SendRequest treats every id below 2
	/// as an alliance board. CATEGORY_MAX is one past the highest id and sets how many entries
	/// LeaderBoardDlg creates.
	/// </summary>
	public const int CATEGORY_ALLIANCE_POWER = 0;
	public const int CATEGORY_ALLIANCE_TROOPS_KILLED = 1;
	public const int CATEGORY_PLAYER_POWER = 2;
	public const int CATEGORY_PLAYER_TROOPS_KILLED = 5;
	public const int CATEGORY_DRAGON_LEVEL = 3;
	public const int CATEGORY_STRONGHOLD = 6;
	public const int CATEGORY_LORD_LEVEL = 4;
	public const int CATEGORY_MAX = 7;
	public UITexture optIconTexture;
	public UILabel optText;
	private int optItemID;
	private RankBoardDlg.LeaderBoardType _LeadBoardType;
	private string title;
	/// <summary>
	/// Releases the icon and hides the object before the pool takes it back.
	/// </summary>
	public void Clear()
	{
		BuilderFactory.Instance.Release(this.optIconTexture);
		NGUITools.SetActive(base.gameObject, false);
	}
	/// <summary>
	/// An id outside 0 to 6 leaves the icon and label as an earlier use of this pooled object set
	/// them.
	/// </summary>
	public void SetInfo(int id, RankBoardDlg.LeaderBoardType leadboardType = RankBoardDlg.LeaderBoardType.General)
	{
		this._LeadBoardType = leadboardType;
		this.optItemID = id;
		switch (this.optItemID)
		{
		case CATEGORY_ALLIANCE_POWER:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_alliance_power", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_alliance_power", true);
			break;
		case CATEGORY_ALLIANCE_TROOPS_KILLED:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_alliance_troops_killed", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_alliance_kills", true);
			break;
		case CATEGORY_PLAYER_POWER:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_individual_power", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_individual_power", true);
			break;
		case CATEGORY_DRAGON_LEVEL:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_individual_dragon_Lv", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_dragon_level", true);
			break;
		case CATEGORY_LORD_LEVEL:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_individual_lord_lv", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_lord_level", true);
			break;
		case CATEGORY_PLAYER_TROOPS_KILLED:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_individual_troops_killed", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_individual_kills", true);
			break;
		case CATEGORY_STRONGHOLD:
			BuilderFactory.Instance.HandyBuild(this.optIconTexture, ICON_FOLDER_PATH + "icon_stronghold_level", null, true, false);
			this.optText.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_stronghold", true);
			break;
		}
	}
	/// <summary>
	/// SetInfo must have run first, since the request is built from optItemID and optText.
	/// </summary>
	public void OnOptionItemClicked()
	{
		this.SendRequest();
	}
	/// <summary>
	/// Id 1 sends Alliance:loadAllianceLeaderboard with alliance_id and category troops_killed. Id
	/// 5 sends Player:loadUserLeaderboard with category troops_killed only.
	/// </summary>
	private void SendRequest()
	{
		string action = "Player:loadUserLeaderboard";
		Hashtable param = new Hashtable();
		string category = string.Empty;
		if (this.optItemID < 2)
		{
			action = "Alliance:loadAllianceLeaderboard";
			param.Add("alliance_id", PlayerData.inst.allianceId);
		}
		switch (this.optItemID)
		{
		case CATEGORY_ALLIANCE_POWER:
			category = "power";
			break;
		case CATEGORY_ALLIANCE_TROOPS_KILLED:
			category = "troops_killed";
			break;
		case CATEGORY_PLAYER_POWER:
			category = "power";
			break;
		case CATEGORY_DRAGON_LEVEL:
			category = "dragon";
			break;
		case CATEGORY_LORD_LEVEL:
			category = "lord_level";
			break;
		case CATEGORY_PLAYER_TROOPS_KILLED:
			category = "troops_killed";
			break;
		case CATEGORY_STRONGHOLD:
			category = "stronghold_level";
			break;
		}
		param.Add("category", category);
		LeaderBoardDetailDlg.LeaderBoardDetailDlgParamer leaderBoardDetailDlgParamer = new LeaderBoardDetailDlg.LeaderBoardDetailDlgParamer();
		leaderBoardDetailDlgParamer.method = action;
		leaderBoardDetailDlgParamer.param = param;
		leaderBoardDetailDlgParamer.optItemID = this.optItemID;
		// The detail dialog shows this label as its title, and optItemID chooses its header.
		leaderBoardDetailDlgParamer.title = this.optText.text;
		UIManager.inst.OpenDlg("LeaderBoard/LeaderBoardDetailDlg", leaderBoardDetailDlgParamer, true, true, true);
	}
	/// <summary>
	/// Parses a reply into a full list and the own entry, then opens the detail dialog with both
	/// filled in.
	/// </summary>
	private void ResultHandler(bool success, object result)
	{
		if (success)
		{
			LeaderBoardDetailDlg.LeaderBoardDetailDlgParamer leaderBoardDetailDlgParamer = new LeaderBoardDetailDlg.LeaderBoardDetailDlgParamer();
			leaderBoardDetailDlgParamer.optItemID = this.optItemID;
			leaderBoardDetailDlgParamer.datas = this.ParseData(result as Hashtable);
			leaderBoardDetailDlgParamer.current = this.GetCurrentRankData(result as Hashtable, leaderBoardDetailDlgParamer.datas);
			leaderBoardDetailDlgParamer.title = this.optText.text;
			UIManager.inst.OpenDlg("LeaderBoard/LeaderBoardDetailDlg", leaderBoardDetailDlgParamer, true, true, true);
		}
	}
	/// <summary>
	/// Returns null when the reply has no 'mine' entry; the own entry is not added to allRankData.
	/// </summary>
	private RankData GetCurrentRankData(Hashtable sources, System.Collections.Generic.List<RankData> allRankData)
	{
		if (!sources.ContainsKey("mine"))
		{
			return null;
		}
		return this.CreateRankData(sources["mine"] as Hashtable);
	}
	private System.Collections.Generic.List<RankData> ParseData(Hashtable sources)
	{
		System.Collections.Generic.List<RankData> list = new System.Collections.Generic.List<RankData>();
		if (sources.ContainsKey("ranks"))
		{
			ArrayList ranks = sources["ranks"] as ArrayList;
			for (int i = 0; i < ranks.Count; i++)
			{
				RankData rankData = this.CreateRankData(ranks[i] as Hashtable);
				list.Add(rankData);
			}
		}
		return list;
	}
	/// <summary>
	/// Unlike the dialog's parser, this one requires 'name', and player rows also require
	/// 'portrait'. 'tag' requires 'symbol_code' as well.
	/// </summary>
	private RankData CreateRankData(Hashtable source)
	{
		RankData rankData = null;
		if (source.ContainsKey("alliance_id"))
		{
			rankData = new AllianceRankData
			{
				AllianceId = int.Parse(source["alliance_id"].ToString()),
				Lang = source["lang"].ToString(),
				Member = int.Parse(source["member"].ToString())
			};
		}
		else
		{
			rankData = new PlayerRankData
			{
				Portrait = int.Parse(source["portrait"].ToString())
			};
		}
		rankData.Name = source["name"].ToString();
		rankData.Score = long.Parse(source["score"].ToString());
		rankData.Rank = int.Parse(source["rank"].ToString());
		if (source.ContainsKey("uid"))
		{
			rankData.UID = source["uid"].ToString();
		}
		if (source.ContainsKey("tag"))
		{
			rankData.Tag = source["tag"].ToString();
			rankData.Symbol = int.Parse(source["symbol_code"].ToString());
		}
		return rankData;
	}
}
