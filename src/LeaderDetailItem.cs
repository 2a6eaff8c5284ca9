/*
 * One row of the leaderboard list. SetData stores a RankData and redraws the row: level text for
 * dragon- and lord-level entries, and an alliance symbol or player portrait depending on the entry
 * type. The top three ranks get a crown texture and background; other ranks show the number with
 * alternating backgrounds. Name, formatted score and an optional kingdom follow. Clicking opens
 * alliance details for alliance entries and the player info popup for the rest. Clear releases
 * both textures and is called before the pool takes the row back.
 */
using System.Collections;
using DB;
using UI;
using UnityEngine;

public class LeaderDetailItem : MonoBehaviour
{
	private const string ICON_FOLDER_PATH = "Texture/LeaderboardIcons/";
	private const string FIRST_CROWN_PATH = "icon_no1";
	private const string SECOND_CROWN_PATH = "icon_no2";
	private const string THIRD_CROWN_PATH = "icon_no3";
	public UITexture IconTexture;
	public UILabel Name;
	public UILabel Fighting;
	public UILabel rank;
	public UILabel Level;
	public UITexture texture;
	public UILabel kingdom;
	private long itemOrder;
	private long playerID;
	public AllianceSymbol symbol;
	public GameObject playerIcon;
	public UISprite[] bgs;
	private RankData _data;
	public void Clear()
	{
		BuilderFactory.Instance.Release(this.IconTexture);
		BuilderFactory.Instance.Release(this.texture);
	}
	public void SetData(RankData data)
	{
		this._data = data;
		this.UpdateUI();
	}
	private void UpdateUI()
	{
		// A null entry leaves the row showing whatever it showed before.
		if (this._data == null)
		{
			return;
		}
		// Reset first because pooled rows keep text from an earlier entry; only level entries
		// refill it.
		this.Level.text = string.Empty;
		string customIconUrl = string.Empty;
		if (this._data is AllianceRankData)
		{
			// For alliance entries the swap happens only when playerIcon is assigned.
			if (this.playerIcon != null)
			{
				NGUITools.SetActive(this.symbol.gameObject, true);
				NGUITools.SetActive(this.playerIcon, false);
			}
		}
		else if (this._data is DragonLevelRankData)
		{
			DragonLevelRankData dragonLevelRankData = this._data as DragonLevelRankData;
			this.Level.text = dragonLevelRankData.DragonLevel.ToString();
		}
		else if (this._data is LordLevelRankData)
		{
			LordLevelRankData lordLevelRankData = this._data as LordLevelRankData;
			this.Level.text = lordLevelRankData.LordLevel.ToString();
		}
		if (!(this._data is AllianceRankData) && this.symbol != null)
		{
			NGUITools.SetActive(this.symbol.gameObject, false);
			NGUITools.SetActive(this.playerIcon, true);
		}
		// Ranks 1 to 3 use bgs 0 to 2 with a crown texture. Other ranks show the number and use
		// bgs 3 for odd and 4 for even ranks, so rank 7 gets 3 and rank 8 gets 4. A non-empty bgs
		// must therefore hold at least five entries.
		int bgIndex = 3;
		NGUITools.SetActive(this.rank.gameObject, false);
		NGUITools.SetActive(this.texture.gameObject, true);
		for (int i = 0; i < this.bgs.Length; i++)
		{
			NGUITools.SetActive(this.bgs[i].gameObject, false);
		}
		// Runs for every entry type, so symbol must be assigned even on rows where it is hidden.
		this.symbol.SetSymbols(this._data.Symbol);
		if (this._data.Rank == 1)
		{
			BuilderFactory.Instance.HandyBuild(this.texture, "Texture/LeaderboardIcons/icon_no1", null, true, false);
			bgIndex = 0;
		}
		else if (this._data.Rank == 2)
		{
			BuilderFactory.Instance.HandyBuild(this.texture, "Texture/LeaderboardIcons/icon_no2", null, true, false);
			bgIndex = 1;
		}
		else if (this._data.Rank == 3)
		{
			BuilderFactory.Instance.HandyBuild(this.texture, "Texture/LeaderboardIcons/icon_no3", null, true, false);
			bgIndex = 2;
		}
		else
		{
			NGUITools.SetActive(this.texture.gameObject, false);
			NGUITools.SetActive(this.rank.gameObject, true);
			this.rank.text = this._data.Rank.ToString();
			bgIndex = 3;
			if (this._data.Rank % 2 == 0)
			{
				bgIndex = 4;
			}
		}
		if (this.bgs.Length > 0)
		{
			NGUITools.SetActive(this.bgs[bgIndex].gameObject, true);
		}
		if (this._data is PlayerRankData)
		{
			PlayerRankData playerRankData = this._data as PlayerRankData;
			customIconUrl = playerRankData.CustomIconUrl;
		}
		CustomIconLoader.Instance.requestCustomIcon(this.IconTexture, this._data.Image, customIconUrl, false);
		this.Name.text = this._data.Name;
		this.Fighting.text = Utils.FormatThousands(this._data.Score.ToString());
		// The kingdom label is optional; Unity's object truth test skips it when it is not
		// assigned.
		if (this.kingdom)
		{
			this.kingdom.text = this._data.KingdomId.ToString();
		}
	}
	/// <summary>
	/// Alliance entries first ask the server for details and then read the alliance from
	/// DB_Alliance, so the dialog opens only after a successful reply. It opens view-only when the
	/// player already belongs to an alliance.
	/// </summary>
	public void OnItemClicked()
	{
		if (this._data is AllianceRankData)
		{
			AllianceRankData allianceRankData = this._data as AllianceRankData;
			Hashtable param = new Hashtable();
			param["alliance_id"] = allianceRankData.AllianceId;
			MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(param, delegate(bool ret, object data)
			{
				if (ret)
				{
					AllianceJoinAndApplyDialog.Parameter parameter = new AllianceJoinAndApplyDialog.Parameter();
					parameter.allianceData = DBManager.inst.DB_Alliance.Get(allianceRankData.AllianceId);
					if (PlayerData.inst.allianceId > 0L)
					{
						parameter.justView = true;
					}
					else
					{
						parameter.justView = false;
					}
					UIManager.inst.OpenDlg("Alliance/AllianceJoinAndApplyDialog", parameter, true, true, true);
				}
			}, true);
		}
		else
		{
			// Other entries open the info popup, which receives the whole entry.
			LeaderBoardPlayerInfo.LeaderBoardPlayerInfoParameter leaderBoardPlayerInfoParameter = new LeaderBoardPlayerInfo.LeaderBoardPlayerInfoParameter();
			leaderBoardPlayerInfoParameter.playerID = this.playerID;
			leaderBoardPlayerInfoParameter.data = this._data;
			UIManager.inst.OpenPopup("LeaderBoard/LeaderBoardPlayerInfo", leaderBoardPlayerInfoParameter);
		}
	}
}
