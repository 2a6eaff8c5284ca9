using System;
using UI;
using UnityEngine;

/// <summary>
/// The quantity picker of an item: its slider goes from the least allowed count (0 with canZero,
/// else 1) to the count the player holds. Confirming closes the popup and tells the callback the
/// item and the count.
/// </summary>
public class ItemUseOrBuyPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public enum Type
		{
			UseItem
		}

		public int item_id;
		public Type type;
		public bool canZero;
		public Action<int, int> onSelectItemsCallBack;
	}

	public UITexture icon;
	public UILabel nameLabel;
	public UILabel countLabel;
	public UISlider slider;
	public UIButton confirmButton;
	public UIButton closeButton;

	Parameter m_Param;
	int m_Min;
	int m_Max;

	public int Count
	{
		get { return Mathf.Clamp(Mathf.RoundToInt(slider.value * m_Max), m_Min, m_Max); }
	}

	public override void OnCreate(UIParameter param = null)
	{
		base.OnCreate(param);
		slider.onChange.Add(new EventDelegate(ShowCount));
		confirmButton.onClick.Add(new EventDelegate(OnConfirm));
		closeButton.onClick.Add(new EventDelegate(() => UIManager.inst.ClosePopup(ID, null)));
	}

	public override void OnShow(UIParameter param = null)
	{
		base.OnShow(param);
		m_Param = param as Parameter ?? new Parameter();
		ItemStaticInfo info = ConfigManager.inst.DB_Items.GetItem(m_Param.item_id);
		if (info != null)
		{
			BuilderFactory.Instance.HandyBuild(icon, info.ImagePath);
			nameLabel.text = info.LocName;
		}
		m_Max = ItemBag.Instance.GetItemCount(m_Param.item_id);
		m_Min = m_Param.canZero ? 0 : Mathf.Min(1, m_Max);
		slider.value = 0f;
		ShowCount();
	}

	void ShowCount()
	{
		countLabel.text = Count.ToString();
	}

	void OnConfirm()
	{
		UIManager.inst.ClosePopup(ID, null);
		if (m_Param.onSelectItemsCallBack != null)
		{
			m_Param.onSelectItemsCallBack(m_Param.item_id, Count);
		}
	}
}
