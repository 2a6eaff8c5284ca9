using UI;

/// <summary>
/// The details of the world boss at a tile of the world map.
/// </summary>
public class WorldBossDetaillDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate coordinate;
	}
}
