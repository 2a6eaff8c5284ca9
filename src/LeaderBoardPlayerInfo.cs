/*
 * Popup showing one leaderboard entry's name, alliance, power and portrait, with buttons to block
 * or unblock, open the profile or write mail. OnOpen takes the RankData from its parameter. The
 * button handlers parse the entry's UID as a long and use it with the contact list, the profile
 * dialog and the mail dialog. The block label is chosen from the local blocking list and changes
 * again only when the server call succeeds.
 */
using System;
using DB;
using I2.Loc;
using UI;
using UnityEngine;

public class LeaderBoardPlayerInfo : UI.Popup
{
	public class LeaderBoardPlayerInfoParameter : Popup.PopupParameter
	{
		public long playerID;
		public RankData data;
	}
	private const string CROWN_PATH = "Texture/LeaderBoard/crown_spade_101";
	private const string PLAYER_ICON_PATH = "Texture/LeaderBoard/leader_icon";
	private const string ALLIANCE_ICON_PATH = "Texture/LeaderBoard/r4_c3";
	public UILabel title;
	public UITexture crown;
	public UITexture playerIcon;
	public UITexture allianceIcon;
	public UILabel allianceName;
	public UILabel playerName;
	public UILabel playerPower;
	public UIButton blockBtn;
	public UIButton lookupBtn;
	public UIButton emailBtn;
	public UILabel blockLabel;
	public AllianceSymbol symbol;
	private long id;
	private RankData _data;
	private void Clear()
	{
	}
	/// <summary>
	/// The parameter must be a LeaderBoardPlayerInfoParameter with data set, and data.UID must
	/// parse as a long; otherwise this method throws.
	/// </summary>
	public override void OnOpen(UIControler.UIParameter orgParam = null)
	{
		this.Clear();
		base.OnOpen(orgParam);
		LeaderBoardPlayerInfo.LeaderBoardPlayerInfoParameter leaderBoardPlayerInfoParameter = orgParam as LeaderBoardPlayerInfo.LeaderBoardPlayerInfoParameter;
		this.id = leaderBoardPlayerInfoParameter.playerID;
		this._data = leaderBoardPlayerInfoParameter.data;
		if (this._data.AllianceName != null)
		{
			this.allianceName.text = this._data.AllianceName;
		}
		else
		{
			this.allianceName.text = string.Empty;
		}
		this.playerName.text = this._data.Name;
		// Score is the fallback; player entries show their Power instead.
		long power = this._data.Score;
		long uid = long.Parse(this._data.UID);
		string customIconUrl = string.Empty;
		if (this._data is PlayerRankData)
		{
			PlayerRankData playerRankData = this._data as PlayerRankData;
			customIconUrl = playerRankData.CustomIconUrl;
			power = playerRankData.Power;
		}
		this.playerPower.text = power.ToString();
		CustomIconLoader.Instance.requestCustomIcon(this.playerIcon, this._data.Image, customIconUrl, false);
		// The label offers the opposite of the current state: block when the uid is not in the
		// blocking list, unblock when it is.
		if (!DBManager.inst.DB_Contacts.blocking.Contains(uid))
		{
			this.blockLabel.text = ScriptLocalization.Get("lord_details_uppercase_block_button", true);
		}
		else
		{
			this.blockLabel.text = ScriptLocalization.Get("lord_details_uppercase_unblock_button", true);
		}
		// The symbol is hidden first and shown only when the entry has a non-empty Tag.
		NGUITools.SetActive(this.symbol.gameObject, false);
		if (!string.IsNullOrEmpty(this._data.Tag))
		{
			NGUITools.SetActive(this.symbol.gameObject, true);
			this.symbol.SetSymbols(this._data.Symbol);
		}
	}
	/// <summary>
	/// Chooses between block and unblock from the current blocking list, not from the label text.
	/// </summary>
	public void OnBlockBtnClicked()
	{
		long uid = long.Parse(this._data.UID);
		if (!DBManager.inst.DB_Contacts.blocking.Contains(uid))
		{
			ContactManager.BlockUser(uid, new System.Action<bool, object>(this.BlockCallBack));
		}
		else
		{
			ContactManager.UnblockUser(uid, new System.Action<bool, object>(this.UnBlockCallBack));
		}
	}
	/// <summary>
	/// The label changes only on success; on failure it keeps offering the same action.
	/// </summary>
	private void BlockCallBack(bool success, object result)
	{
		if (success)
		{
			this.blockLabel.text = ScriptLocalization.Get("lord_details_uppercase_unblock_button", true);
		}
	}
	private void UnBlockCallBack(bool success, object result)
	{
		if (success)
		{
			this.blockLabel.text = ScriptLocalization.Get("lord_details_uppercase_block_button", true);
		}
	}
	/// <summary>
	/// The popup closes right after the profile dialog is opened.
	/// </summary>
	public void OnLookUpBtnClicked()
	{
		long uid = long.Parse(this._data.UID);
		UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter
		{
			uid = uid
		}, true, true, true);
		this.OnCloseBtnClicked();
	}
	/// <summary>
	/// The mail recipient is the entry's OrginName, passed as a one-item list.
	/// </summary>
	public void OnEmailBtnClicked()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		list.Add(this._data.OrginName);
		UIManager.inst.OpenDlg("Mail/MailComposeDlg", new MailComposeDlg.Parameter
		{
			recipents = list
		}, true, true, true);
		this.OnCloseBtnClicked();
	}
	public void OnCloseBtnClicked()
	{
		this.Clear();
		UIManager.inst.ClosePopup(this.ID, null);
	}
}
