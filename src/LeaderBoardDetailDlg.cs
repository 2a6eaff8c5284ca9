/*
 * Shows one leaderboard category as a scrolling list of ranked rows. OnShow stores the request
 * action and parameters from its parameter object and picks one of three column headers.
 * SendRequest asks the server through MessageHub, and ResultHandler parses the reply into _datas,
 * appends the caller's own entry, sorts by rank and calls UpdateUI. UpdateUI returns earlier rows
 * to the pool, builds one pooled LeaderDetailItem per entry stacked downward, and turns the scroll
 * camera on only when there are rows. Start and OnShow share the init and sendRequest flags, so
 * the request is sent by whichever of the two runs when both the parameters and the started
 * component are ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UI;
using UnityEngine;

public class LeaderBoardDetailDlg : UI.Dialog
{
	/// <summary>
	/// Only method, param, optItemID and title are read by this dialog: the first two form the
	/// server request, optItemID picks the header and title fills the title label.
	/// </summary>
	public class LeaderBoardDetailDlgParamer : Dialog.DialogParameter
	{
		public int optItemID;
		public List<RankData> datas;
		public RankData current;
		public string title;
		public string method;
		public Hashtable param;
	}
	private const string UP_ARROW_PATH = "Texture/LeaderBoard/Arrow";
	private const string DOWN_ARROW_PATH = "Texture/LeaderBoard/Downarrow_full";
	public GameObject itemTemplate;
	public GameObject itemRoot;
	public UILabel titleLabel;
	public UITable tabel;
	public UILabel updownNum;
	public UITexture updownArrow;
	public UITexture IconTexture;
	public UILabel Name;
	public UILabel Fighting;
	public GameObject noJoinAllian;
	private static Vector3 SCROLL_RESET_POSITION = new Vector3(-0.004882813f, -24f, 0f);
	/// <summary>
	/// Bound to the item template and table on the first OnShow that carries a parameter, so that
	/// call must come before any rows are built.
	/// </summary>
	private GameObjectPool m_ItemPool = new GameObjectPool();
	private RankData currentData;
	public UIDraggableCamera m_DraggableCamera;
	public UIDragCamera m_DragCamera;
	public UIViewport m_Viewport;
	public UIWidget bar;
	public UIWidget backBt;
	public UIWidget closeBt;
	public UILabel tip;
	public UILabel myRank;
	public GameObject rankTip;
	public GameObject normalTitle;
	public GameObject dragonTitle;
	public GameObject levelTitle;
	private bool m_Initialized;
	private int lastRank;
	private int currentRank;
	private List<LeaderDetailItem> leaderItem = new List<LeaderDetailItem>();
	private List<RankData> _datas = new List<RankData>();
	private string title;
	/// <summary>
	/// sendRequest marks that the current parameters have been sent; init marks that Start has run.
	/// OnShow resets sendRequest for each new board.
	/// </summary>
	private bool sendRequest;
	private bool init;
	private Hashtable reqParam;
	/// <summary>
	/// Overwritten with the row count in CreateLegendItems before the loop uses it.
	/// </summary>
	private int totalNum = int.Parse("10");
	private string method = string.Empty;
	/// <summary>
	/// Before Start has run, OnShow only stores method and reqParam; Start then sends them unless a
	/// request has already gone out. The list camera stays off until a result arrives.
	/// </summary>
	private void Start()
	{
		this.m_DraggableCamera.gameObject.SetActive(false);
		this.init = true;
		if (!this.sendRequest)
		{
			this.SendRequest(this.method, this.reqParam);
		}
	}
	/// <summary>
	/// CreateLegendItems passes the loop index as realIndex, so row i shows _datas[i] in sorted
	/// rank order.
	/// </summary>
	private void InitItemHandler(GameObject go, int wrapIndex, int realIndex)
	{
		LeaderDetailItem item = go.GetComponent<LeaderDetailItem>();
		RankData data = this._datas[Mathf.Abs(realIndex)];
		item.SetData(data);
	}
	public override void OnHide(UIControler.UIParameter orgParam = null)
	{
		base.OnHide(orgParam);
		this.m_DraggableCamera.gameObject.SetActive(false);
	}
	public override void OnShow(UIControler.UIParameter orgParam = null)
	{
		base.OnShow(orgParam);
		LeaderBoardDetailDlg.LeaderBoardDetailDlgParamer leaderBoardDetailDlgParamer = orgParam as LeaderBoardDetailDlg.LeaderBoardDetailDlgParamer;
		// With no parameter the dialog is being re-shown. The earlier list is kept and only the
		// scroll camera is brought back; _datas stays empty until a result has arrived.
		if (leaderBoardDetailDlgParamer == null)
		{
			this.m_DraggableCamera.gameObject.SetActive(this._datas.Count > 0);
			return;
		}
		// The pool is bound once; later shows reuse it.
		if (!this.m_Initialized)
		{
			this.m_ItemPool.Initialize(this.itemTemplate, this.tabel.gameObject);
			this.m_Initialized = true;
		}
		this.m_Viewport.sourceCamera = UIManager.inst.ui2DCamera;
		// Hidden while the request is pending; UpdateUI turns it back on when rows exist.
		this.m_DraggableCamera.gameObject.SetActive(false);
		this.title = leaderBoardDetailDlgParamer.title;
		// Cleared so that Start, if it has not run yet, sends this new request.
		this.sendRequest = false;
		this.reqParam = leaderBoardDetailDlgParamer.param;
		this.method = leaderBoardDetailDlgParamer.method;
		this.HideAllTitle();
		// Ids 3 and 4 use the dragon header, 6 the level header, and any other id the normal one.
		// HideAllTitle ran first, so only one header is visible.
		switch (leaderBoardDetailDlgParamer.optItemID)
		{
		case 3:
		case 4:
			NGUITools.SetActive(this.dragonTitle, true);
			break;
		case 6:
			NGUITools.SetActive(this.levelTitle, true);
			break;
		default:
			NGUITools.SetActive(this.normalTitle, true);
			break;
		}
		NGUITools.SetActive(this.noJoinAllian, false);
		// Sends here only once Start has run; otherwise Start sends the stored method and param.
		if (this.init)
		{
			this.SendRequest(this.method, this.reqParam);
		}
	}
	private void HideAllTitle()
	{
		NGUITools.SetActive(this.normalTitle, false);
		NGUITools.SetActive(this.dragonTitle, false);
		NGUITools.SetActive(this.levelTitle, false);
	}
	private void SendRequest(string method, Hashtable param)
	{
		this.sendRequest = true;
		// The reply, successful or not, is delivered to ResultHandler.
		MessageHub.inst.GetPortByAction(method).SendRequest(param, new System.Action<bool, object>(this.ResultHandler), true);
	}
	/// <summary>
	/// On failure nothing changes: the earlier rows stay and the list camera remains off.
	/// </summary>
	private void ResultHandler(bool success, object result)
	{
		if (success)
		{
			// ParseData runs before GetCurrentRankData. The own rank label therefore ends with the
			// value from the 'mine' entry when the reply has one, and otherwise with the value
			// from the matching row in 'ranks'.
			this._datas = this.ParseData(result as Hashtable);
			// Also appends the own entry to _datas, so it must run after _datas is assigned and
			// before the sort, which moves that entry to its rank position.
			this.currentData = this.GetCurrentRankData(result as Hashtable);
			this._datas.Sort(new Comparison<RankData>(this.CompareData));
			this.UpdateUI();
		}
	}
	/// <summary>
	/// Ascending by Rank, so rank 1 comes first. List.Sort is unstable, so equal ranks have no
	/// fixed order.
	/// </summary>
	private int CompareData(RankData a, RankData b)
	{
		return a.Rank.CompareTo(b.Rank);
	}
	private RankData GetCurrentRankData(Hashtable sources)
	{
		// A null result makes UpdateUI show the no-rank notice instead of the rank tip.
		if (!sources.ContainsKey("mine"))
		{
			return null;
		}
		RankData rankData = RankData.Parse(sources["mine"] as Hashtable);
		this._datas.Add(rankData);
		this.myRank.text = rankData.Rank.ToString();
		return rankData;
	}
	/// <summary>
	/// Keeps the server's order; the caller sorts. An alliance entry sets the own rank label when
	/// its AllianceId equals the player's alliance id. Any other entry sets it when its UID equals
	/// the host player's uid. A reply without 'ranks' gives an empty list.
	/// </summary>
	private List<RankData> ParseData(Hashtable sources)
	{
		List<RankData> list = new List<RankData>();
		if (sources.ContainsKey("ranks"))
		{
			ArrayList ranks = sources["ranks"] as ArrayList;
			for (int i = 0; i < ranks.Count; i++)
			{
				RankData rankData = RankData.Parse(ranks[i] as Hashtable);
				list.Add(rankData);
				if (rankData is AllianceRankData)
				{
					AllianceRankData allianceRankData = rankData as AllianceRankData;
					if (allianceRankData.AllianceId == PlayerData.inst.allianceId)
					{
						this.myRank.text = rankData.Rank.ToString();
					}
				}
				else if (rankData.UID == PlayerData.inst.hostPlayer.uid.ToString())
				{
					this.myRank.text = rankData.Rank.ToString();
				}
			}
		}
		return list;
	}
	/// <summary>
	/// Builds an entry straight from a row table. An 'alliance_id' key makes an alliance entry with
	/// language and member count; otherwise it makes a player entry with an optional portrait.
	/// 'score' and 'rank' are required, and 'tag' also requires 'symbol_code'. Either branch may
	/// set the own rank label.
	/// </summary>
	private RankData CreateRankData(Hashtable source)
	{
		RankData rankData = null;
		if (source.ContainsKey("alliance_id"))
		{
			AllianceRankData allianceRankData = new AllianceRankData();
			allianceRankData.AllianceId = int.Parse(source["alliance_id"].ToString());
			allianceRankData.Lang = source["lang"].ToString();
			allianceRankData.Member = int.Parse(source["member"].ToString());
			allianceRankData.Rank = int.Parse(source["rank"].ToString());
			rankData = allianceRankData;
			if (allianceRankData.AllianceId == PlayerData.inst.allianceId)
			{
				this.myRank.text = rankData.Rank.ToString();
			}
		}
		else
		{
			PlayerRankData playerRankData = new PlayerRankData();
			if (source.ContainsKey("portrait") && source["portrait"] != null)
			{
				playerRankData.Portrait = int.Parse(source["portrait"].ToString());
			}
			rankData = playerRankData;
		}
		if (source.ContainsKey("name") && source["name"] != null)
		{
			rankData.Name = source["name"].ToString();
		}
		rankData.Score = long.Parse(source["score"].ToString());
		rankData.Rank = int.Parse(source["rank"].ToString());
		if (source.ContainsKey("uid"))
		{
			rankData.UID = source["uid"].ToString();
		}
		if (rankData.UID == PlayerData.inst.uid.ToString())
		{
			this.myRank.text = rankData.Rank.ToString();
		}
		if (source.ContainsKey("tag"))
		{
			rankData.Tag = source["tag"].ToString();
			rankData.Symbol = int.Parse(source["symbol_code"].ToString());
		}
		return rankData;
	}
	/// <summary>
	/// Each row releases its textures before its object goes back to the pool. The list is then
	/// emptied so a later Clear does not release the same rows again.
	/// </summary>
	private void Clear()
	{
		for (int i = 0; i < this.leaderItem.Count; i++)
		{
			this.leaderItem[i].Clear();
			this.m_ItemPool.Release(this.leaderItem[i].gameObject);
		}
		this.leaderItem.Clear();
	}
	public override void OnClose(UIControler.UIParameter orgParam = null)
	{
		base.OnHide(orgParam);
		this.Clear();
		this.m_DraggableCamera.gameObject.SetActive(false);
	}
	private void UpdateUI()
	{
		this.titleLabel.text = this.title;
		// No own entry means the notice panel with the localized no-rank text is shown and the
		// rank tip is hidden.
		if (this.currentData == null)
		{
			NGUITools.SetActive(this.noJoinAllian, true);
			this.tip.text = ScriptLocalization.Get("leaderboards_no_rank_notice", true);
			NGUITools.SetActive(this.rankTip.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.noJoinAllian, false);
			NGUITools.SetActive(this.rankTip.gameObject, true);
		}
		// Old rows return to the pool before new ones are built, so the table holds only the
		// current list.
		this.Clear();
		this.CreateLegendItems();
		// The camera returns to its reset position and the table is re-laid out, so each new list
		// starts from the same place.
		this.m_DraggableCamera.transform.localPosition = LeaderBoardDetailDlg.SCROLL_RESET_POSITION;
		this.tabel.Reposition();
		this.m_DraggableCamera.gameObject.SetActive(this._datas.Count > 0);
		// Dragging is enabled only from four rows up; with fewer rows the list is visible but
		// fixed.
		this.m_DragCamera.enabled = (this._datas.Count >= 4);
	}
	/// <summary>
	/// Places rows 269 units apart going down: row 0 at y 0, row 2 at y -538. The x and z values
	/// come from the pooled object's current position.
	/// </summary>
	private void CreateLegendItems()
	{
		this.totalNum = this._datas.Count;
		for (int i = 0; i < this.totalNum; i++)
		{
			GameObject itemObject = this.m_ItemPool.AddChild(this.tabel.gameObject);
			itemObject.name = "index=" + i;
			itemObject.SetActive(true);
			LeaderDetailItem item = itemObject.GetComponent<LeaderDetailItem>();
			Vector3 localPosition = item.transform.localPosition;
			localPosition.y = -269 * i;
			itemObject.transform.localPosition = localPosition;
			this.InitItemHandler(itemObject, 0, i);
			this.leaderItem.Add(item);
		}
	}
	/// <summary>
	/// Rows are cleared before leaving so their textures are released.
	/// </summary>
	public void OnCloseBtnClicked()
	{
		this.Clear();
		UIManager.inst.CloseDlg(null);
	}
	public void OnBckBtnClicked()
	{
		this.Clear();
		UIManager.inst.BackToPreDlg(null, null);
	}
}
