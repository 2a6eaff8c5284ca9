using UnityEngine;

/// <summary>
/// The knight's health and mana bars in the battle HUD; during a battle they follow the knight.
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

	void Update()
	{
		RoundPlayer me = BattleManager.Instance.GetMyPlayer();
		if (me != null)
		{
			HealthBar.SetProgress((float)me.Health / Mathf.Max(1, me.HealthMax));
			ManaBar.SetProgress((float)me.Mana / Mathf.Max(1, me.ManaMax));
		}
	}
}
