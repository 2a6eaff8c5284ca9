// The prefabs of the dragon-knight mode: its controller's parts, the fighters' models, the skill effects and the battle HUD.
using UnityEngine;

public static partial class Program
{
	static void RegisterDragonKnightPrefabs()
	{
	}
}
