// The prefabs of the dragon-knight screens: the skill dialog, the level-up popup, the PVP splash, result and comparison popups.
using UnityEngine;

public static partial class Program
{
	static void RegisterDragonKnightScreenPrefabs()
	{
	}
}
