/// <summary>
/// The popup telling a talent skill's details.
/// </summary>
public class DragonKnightTalentSkillDetailPopup : UI.Popup
{
	public class Parameter : PopupParameter
	{
		public DragonKnightTalentInfo talentInfo;
	}
}
