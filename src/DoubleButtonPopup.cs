using System;
using UI;

/// <summary>
/// A popup with a title, a description and two buttons (the exit question of the Back key). Each
/// button closes the popup and then runs its callback, if any.
/// </summary>
public class DoubleButtonPopup : Popup
{
	/// <summary>
	/// Which texts the parameter sets: all of them.
	/// </summary>
	public enum SetType
	{
		all
	}

	public class Parameter : PopupParameter
	{
		public SetType setType;
		public string title;
		public string description;
		public string leftButtonText;
		public Action leftButtonClickEvent;
		public string rightButtonText;
		public Action rightButtonClickEvent;
	}

	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UIButton leftButton;
	public UILabel leftButtonLabel;
	public UIButton rightButton;
	public UILabel rightButtonLabel;

	Parameter m_Param;

	public override void OnCreate(UIParameter param = null)
	{
		base.OnCreate(param);
		leftButton.onClick.Add(new EventDelegate(OnLeftButtonClick));
		rightButton.onClick.Add(new EventDelegate(OnRightButtonClick));
	}

	public override void OnShow(UIParameter param = null)
	{
		base.OnShow(param);
		m_Param = param as Parameter ?? new Parameter();
		titleLabel.text = m_Param.title;
		descriptionLabel.text = m_Param.description;
		leftButtonLabel.text = m_Param.leftButtonText;
		rightButtonLabel.text = m_Param.rightButtonText;
	}

	void OnLeftButtonClick()
	{
		CloseAndRun(m_Param.leftButtonClickEvent);
	}

	void OnRightButtonClick()
	{
		CloseAndRun(m_Param.rightButtonClickEvent);
	}
}
