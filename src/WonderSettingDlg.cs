using UI;

/// <summary>
/// The king's settings of a kingdom (prefab Wonder/KingdomSettingDlg).
/// </summary>
public class WonderSettingDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public int kingdomId;
	}
}
