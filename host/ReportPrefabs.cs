// The prefabs of the war reports: the overview and the troops page.
using UnityEngine;

public static partial class Program
{
	static void RegisterReportPrefabs()
	{
		// The troops page's templates (off): a group's heading and its row, whose cell template
		// shows a troop's starting and surviving count.
		TroopsPagePlayerInfo page = Prefab<TroopsPagePlayerInfo>("Prefab/UI/Mail/TroopsPagePlayerInfo");
		page.troopTypeLabelTemplate.gameObject.SetActive(false);
		page.troopInfoTableTemplate.gameObject.SetActive(false);
		TroopItemRenderer troop = page.troopInfoTableTemplate.itemTemplate;
		troop.startCount = Part<UILabel>(troop, "startCount");
		troop.survivedCount = Part<UILabel>(troop, "survivedCount");
		troop.gameObject.SetActive(false);
	}
}
