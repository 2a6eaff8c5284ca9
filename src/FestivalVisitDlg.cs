using UI;

/// <summary>
/// The festival visitor (an event NPC on the world map) at a tile.
/// </summary>
public class FestivalVisitDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate coordinate;
	}
}
