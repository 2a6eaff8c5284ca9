// The prefabs of the city's popups: the timed chests, whose button collects or opens the chest.
using UnityEngine;

public static partial class Program
{
	static void RegisterCityPrefabs()
	{
		TimerChestConfirmPopup chest = Prefab<TimerChestConfirmPopup>(UI.UIManager.POPUP_ROOT + "TimerChest/TimerChestConfirmPopup");
		OnClick(Resources.AddPart(chest.gameObject, "Button").transform, chest, "OnButtonClick");
		BigTimerChestCollectPopup bigChest = Prefab<BigTimerChestCollectPopup>(UI.UIManager.POPUP_ROOT + "TimerChest/BigTimerChestCollectPopup");
		OnClick(Resources.AddPart(bigChest.gameObject, "Button").transform, bigChest, "OnButtonClick");
	}
}
