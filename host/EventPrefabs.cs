// The prefabs of the achievements, the timed events, the auction hall, the furnace and the lucky draw.
using UnityEngine;

public static partial class Program
{
	static void RegisterEventPrefabs()
	{
		Resources.RegisterPrefab(UI.UIManager.POPUP_ROOT + "Activity/ActivityRankPopup", typeof(TimeLimitActivityRankPopup));
	}
}
