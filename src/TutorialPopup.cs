using I2.Loc;
using UI;

/// <summary>
/// A tutorial's step: its text, and the button that takes the player on, which finishes the
/// tutorial.
/// </summary>
public class TutorialPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public string tutorial;
	}

	public UILabel m_Text;

	public override void OnOpen(UIControler.UIParameter orgParam)
	{
		base.OnOpen(orgParam);
		m_Text.text = ScriptLocalization.Get(((Parameter)orgParam).tutorial);
	}

	public void OnNext()
	{
		UIManager.inst.ClosePopup(ID);
		NewTutorial.Instance.Finish();
	}
}
