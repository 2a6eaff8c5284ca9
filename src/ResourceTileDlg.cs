using UI;

/// <summary>
/// The dialog of a resource tile the player gathers on (opened as ResourceInfoDlg).
/// </summary>
public class ResourceTileDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate location;
	}
}
