using UI;

/// <summary>
/// The popup that explains the world map (opened on the first visit and from a resource tile).
/// </summary>
public class InfoKingdom : Popup
{
	public class Parameter : PopupParameter
	{
		/// <summary>
		/// The page shown first.
		/// </summary>
		public int initIndex;
	}
}
