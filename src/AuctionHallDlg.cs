using System.Collections.Generic;
using UI;
using UnityEngine;

/// <summary>
/// The auction hall, opened by AuctionHelper once the hall's lots are loaded. The first tab shows
/// AuctionHelper's lots, one AuctionItemRenderer a lot, rebuilt when a reload brings other lots (a
/// row follows the new data of its own lot itself); the second tab shows today's finished auctions,
/// one AuctionRecordItemRenderer a record.
/// </summary>
public class AuctionHallDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public AuctionHelper.AuctionType auctionType;
	}

	public UIButtonBar bar;
	public UIScrollView itemScrollView;
	public UIGrid itemGrid;
	public AuctionItemRenderer itemPrefab;
	public UIScrollView recordScrollView;
	public UIGrid recordGrid;
	public AuctionRecordItemRenderer recordPrefab;

	private AuctionHelper.AuctionType _auctionType;
	private Dictionary<int, AuctionItemRenderer> _items = new Dictionary<int, AuctionItemRenderer>();
	private List<AuctionRecordItemRenderer> _records = new List<AuctionRecordItemRenderer>();

	public override void OnOpen(UIControler.UIParameter orgParam)
	{
		base.OnOpen(orgParam);
		_auctionType = (orgParam as Parameter).auctionType;
		bar.OnSelectedHandler += OnTabSelected;
		AuctionHelper.Instance.onAuctionItemDataUpdated += OnAuctionItemDataUpdated;
	}

	public override void OnShow(UIControler.UIParameter orgParam)
	{
		base.OnShow(orgParam);
		bar.SelectedIndex = 0;
	}

	public override void OnClose(UIControler.UIParameter orgParam)
	{
		base.OnClose(orgParam);
		bar.OnSelectedHandler -= OnTabSelected;
		AuctionHelper.Instance.onAuctionItemDataUpdated -= OnAuctionItemDataUpdated;
		ClearItems();
	}

	void OnTabSelected(int index)
	{
		NGUITools.SetActive(itemScrollView.gameObject, index == 0);
		NGUITools.SetActive(recordScrollView.gameObject, index == 1);
		if (index == 0)
		{
			ShowAuctionItems();
		}
		else
		{
			AuctionHelper.Instance.ShowAuctionRecord(_auctionType, OnAuctionRecordLoaded);
		}
	}

	void ShowAuctionItems()
	{
		ClearItems();
		foreach (AuctionItemInfo itemInfo in AuctionHelper.Instance.GetAuctionItemInfoList())
		{
			AuctionItemRenderer item = NGUITools.AddChild(itemGrid.gameObject, itemPrefab.gameObject).GetComponent<AuctionItemRenderer>();
			item.SetData(_auctionType, itemInfo);
			_items.Add(itemInfo.itemIndex, item);
		}
		itemGrid.Reposition();
		itemScrollView.ResetPosition();
	}

	void ClearItems()
	{
		foreach (AuctionItemRenderer item in _items.Values)
		{
			item.ClearData();
			Destroy(item.gameObject);
		}
		_items.Clear();
	}

	/// <summary>
	/// A reload that brings lots other than the rows' (one sold, one added) rebuilds the list.
	/// </summary>
	void OnAuctionItemDataUpdated(bool refresh)
	{
		List<AuctionItemInfo> itemInfos = AuctionHelper.Instance.GetAuctionItemInfoList();
		if (!refresh || (itemInfos.Count == _items.Count && itemInfos.TrueForAll(x => _items.ContainsKey(x.itemIndex))))
		{
			return;
		}
		ShowAuctionItems();
	}

	void OnAuctionRecordLoaded(bool ret, List<AuctionRecordItemInfo> records)
	{
		if (this == null)
		{
			return;
		}
		foreach (AuctionRecordItemRenderer record in _records)
		{
			Destroy(record.gameObject);
		}
		_records.Clear();
		foreach (AuctionRecordItemInfo recordInfo in records)
		{
			AuctionRecordItemRenderer record = NGUITools.AddChild(recordGrid.gameObject, recordPrefab.gameObject).GetComponent<AuctionRecordItemRenderer>();
			record.SetData(recordInfo);
			_records.Add(record);
		}
		recordGrid.Reposition();
		recordScrollView.ResetPosition();
	}
}
