using System;
using UI;

/// <summary>
/// The shared confirmation box that UIManager.ShowConfirmationBox opens. OK_CANCEL shows a cancel
/// button (left label) and an OK button (right label); ONLY_CONFIRM the OK button alone; OK_CENTER
/// one centred OK button with the left label. Each button closes the box and then runs its callback.
/// </summary>
public class ChooseConfirmationBox : Popup
{
	public enum ButtonState
	{
		ONLY_CONFIRM,
		OK_CANCEL,
		OK_CENTER
	}

	public class Parameter : PopupParameter
	{
		public string title;
		public string content;
		public string leftLabel;
		public string rightLabel;
		public ButtonState buttonState;
		public Action onConfirm;
		public Action onCancel;
		public Action onClose;
	}

	public UILabel titleLabel;
	public UILabel contentLabel;
	public UIButton cancelButton;
	public UILabel cancelLabel;
	public UIButton okButton;
	public UILabel okLabel;
	public UIButton centerButton;
	public UILabel centerLabel;
	public UIButton closeButton;

	Parameter m_Param;

	public override void OnCreate(UIParameter param = null)
	{
		base.OnCreate(param);
		cancelButton.onClick.Add(new EventDelegate(OnCancelClick));
		okButton.onClick.Add(new EventDelegate(OnConfirmClick));
		centerButton.onClick.Add(new EventDelegate(OnConfirmClick));
		closeButton.onClick.Add(new EventDelegate(OnCloseClick));
	}

	public override void OnShow(UIParameter param = null)
	{
		base.OnShow(param);
		m_Param = param as Parameter ?? new Parameter();
		titleLabel.text = m_Param.title;
		contentLabel.text = m_Param.content;
		cancelLabel.text = m_Param.leftLabel;
		okLabel.text = m_Param.rightLabel;
		centerLabel.text = m_Param.leftLabel;
		cancelButton.gameObject.SetActive(m_Param.buttonState == ButtonState.OK_CANCEL);
		okButton.gameObject.SetActive(m_Param.buttonState != ButtonState.OK_CENTER);
		centerButton.gameObject.SetActive(m_Param.buttonState == ButtonState.OK_CENTER);
	}

	void OnConfirmClick()
	{
		CloseAndRun(m_Param.onConfirm);
	}

	void OnCancelClick()
	{
		CloseAndRun(m_Param.onCancel);
	}

	void OnCloseClick()
	{
		CloseAndRun(m_Param.onClose);
	}
}
