using UI;

/// <summary>
/// The dialog that confirms sending scouts to a target.
/// </summary>
public class ScoutConfirmDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate targetLoaction;
	}
}
