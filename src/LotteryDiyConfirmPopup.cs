using System;
using UI;

/// <summary>
/// The message of the lucky draw at the end of a round: a title, a text and one button. The button
/// and the close button each close the popup and then run their callback.
/// </summary>
public class LotteryDiyConfirmPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public string title;
		public string content;
		public string buttonText;
		public Action onOkayButtonPressed;
		public Action onCloseButtonPressed;
	}

	public UILabel titleLabel;
	public UILabel contentLabel;
	public UILabel buttonLabel;
	public UIButton okayButton;
	public UIButton closeButton;

	Parameter m_Param;

	public override void OnCreate(UIParameter param = null)
	{
		base.OnCreate(param);
		okayButton.onClick.Add(new EventDelegate(() => CloseAndRun(m_Param.onOkayButtonPressed)));
		closeButton.onClick.Add(new EventDelegate(() => CloseAndRun(m_Param.onCloseButtonPressed)));
	}

	public override void OnShow(UIParameter param = null)
	{
		base.OnShow(param);
		m_Param = param as Parameter ?? new Parameter();
		titleLabel.text = m_Param.title;
		contentLabel.text = m_Param.content;
		buttonLabel.text = m_Param.buttonText;
	}
}
