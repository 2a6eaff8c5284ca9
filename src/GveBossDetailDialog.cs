using UI;

/// <summary>
/// The boss of a fallen knight (GvE) camp at a tile, with the camp's state.
/// </summary>
public class GveBossDetailDialog : Dialog
{
	public class Parameter : DialogParameter
	{
		public TileData tileData;
		public GveCampData gveCampData;
	}
}
