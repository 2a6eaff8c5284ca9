using UI;

/// <summary>
/// Where the alliance's leaders choose an alliance building to place on a tile of the world map.
/// </summary>
public class AllianceCityDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate targetLocation;
	}
}
