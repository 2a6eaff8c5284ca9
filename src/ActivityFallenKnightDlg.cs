using UI;

/// <summary>
/// The entry of the fallen knight event (prefab Activity/FallenKnightEntryDlg).
/// </summary>
public class ActivityFallenKnightDlg : Dialog
{
	public class Params : DialogParameter
	{
		public int internalId;
	}
}
