using UI;

/// <summary>
/// Where the king hands resources of the kingdom to a player (prefab Wonder/KingAllotResDlg).
/// </summary>
public class KingdomAllotResDlg : Dialog
{
	public class Parameter : DialogParameter
	{
		public long playerId;
	}
}
