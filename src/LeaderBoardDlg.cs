/*
 * Shows the leaderboard category menu. Each show clears old entries and takes one pooled
 * OptionItem for each category id from 0 up to OptionItem.CATEGORY_MAX minus one. Each entry is
 * set up as a Kingdom board, then the grid is re-laid out and the scroll reset. Hiding returns
 * every entry to the pool.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;

public class LeaderBoardDlg : UI.Dialog
{
	public GameObject itemTemplate;
	public GameObject itemRoot;
	public UILabel title;
	public UIGrid grid;
	public UIScrollView scroll;
	private bool m_Initialized;
	/// <summary>
	/// Bound to the template and grid on the first show only.
	/// </summary>
	private GameObjectPool m_ItemPool = new GameObjectPool();
	private List<OptionItem> optItemUI = new List<OptionItem>();
	private void Clear()
	{
		for (int i = 0; i < this.optItemUI.Count; i++)
		{
			this.optItemUI[i].Clear();
			this.m_ItemPool.Release(this.optItemUI[i].gameObject);
		}
		this.optItemUI.Clear();
	}
	public override void OnHide(UIControler.UIParameter orgParam = null)
	{
		base.OnHide(orgParam);
		this.Clear();
	}
	public override void OnShow(UIControler.UIParameter orgParam = null)
	{
		base.OnShow(orgParam);
		if (!this.m_Initialized)
		{
			this.m_ItemPool.Initialize(this.itemTemplate, this.grid.gameObject);
			this.m_Initialized = true;
		}
		this.Refresh();
	}
	/// <summary>
	/// With CATEGORY_MAX at 7 this builds seven entries, ids 0 to 6, in id order.
	/// </summary>
	private void Refresh()
	{
		this.Clear();
		this.title.text = I2.Loc.ScriptLocalization.Get("leaderboards_uppercase_title", true);
		for (int i = 0; i < OptionItem.CATEGORY_MAX; i++)
		{
			GameObject itemObject = this.m_ItemPool.AddChild(this.grid.gameObject);
			itemObject.SetActive(true);
			OptionItem item = itemObject.GetComponent<OptionItem>();
			this.optItemUI.Add(item);
			item.SetInfo(i, RankBoardDlg.LeaderBoardType.Kingdom);
		}
		this.grid.Reposition();
		this.scroll.ResetPosition();
	}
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
