using UnityEngine;

/// <summary>
/// The knight's health and mana bars in the battle HUD.
/// </summary>
public class MyPlayerHUD : MonoBehaviour
{
	public DragonKnightScrollBar HealthBar;
	public DragonKnightScrollBar ManaBar;

	/// <summary>
	/// Fills both bars at once.
	/// </summary>
	public void Reset()
	{
		HealthBar.Reset();
		ManaBar.Reset();
	}
}
