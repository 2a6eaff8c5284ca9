using UI;

/// <summary>
/// What an alliance's fortress gives its members (prefab Alliance/AllianceFortViewFunction).
/// </summary>
public class AllianceFortressViewPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public long allianceId;
	}
}
