// The prefabs of the city's popups: the timed chests, whose button collects or opens the chest.
using UnityEngine;

public static partial class Program
{
	static void RegisterCityPrefabs()
	{
		TimerChestConfirmPopup chest = Prefab<TimerChestConfirmPopup>(UI.UIManager.POPUP_ROOT + "TimerChest/TimerChestConfirmPopup");
		NamedButtons(chest, "Button", "OnButtonClick");
		BigTimerChestCollectPopup bigChest = Prefab<BigTimerChestCollectPopup>(UI.UIManager.POPUP_ROOT + "TimerChest/BigTimerChestCollectPopup");
		NamedButtons(bigChest, "Button", "OnButtonClick");
	}
}
