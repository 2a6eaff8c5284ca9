using UI;

/// <summary>
/// The treasury of a kingdom.
/// </summary>
public class KingdomTreasuryDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public int kingdomId;
	}
}
