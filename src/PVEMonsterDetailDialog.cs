using UI;

/// <summary>
/// The details of the monster at a tile of the world map.
/// </summary>
public class PVEMonsterDetailDialog : Dialog
{
	public class Parameter : DialogParameter
	{
		public Coordinate coordinate;
	}
}
