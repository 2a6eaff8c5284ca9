using UI;

/// <summary>
/// The construction of an alliance building at a tile: its progress and the troops building it.
/// </summary>
public class AllianceBuildingConstructDetailDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public TileType type;
		public Coordinate cor;
	}
}
