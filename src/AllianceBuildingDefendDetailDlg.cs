using UI;

/// <summary>
/// The defence of a finished alliance building at a tile: the troops garrisoned there.
/// </summary>
public class AllianceBuildingDefendDetailDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public TileType type;
		public Coordinate cor;
	}
}
