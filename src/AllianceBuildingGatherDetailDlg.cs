using UI;

/// <summary>
/// The gathering at an alliance resource building at a tile.
/// </summary>
public class AllianceBuildingGatherDetailDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public int buildingConfigId;
		public Coordinate cor;
	}
}
