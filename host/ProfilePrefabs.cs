// The prefabs of the leaderboards, the player profiles and the account popups.
using UnityEngine;

public static partial class Program
{
	static void RegisterProfilePrefabs()
	{
		Resources.RegisterPrefab("Prefab/UI/Dialogs/PlayerProfile/LabelPair", typeof(PlayerProfileLabelPair));
	}
}
