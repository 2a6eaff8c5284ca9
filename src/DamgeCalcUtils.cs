using UnityEngine;

/// <summary>
/// Damage formulas; each gives the change of the target's health, negative.
/// </summary>
public static class DamgeCalcUtils
{
	/// <summary>
	/// The attack less the defense, at least 1.
	/// </summary>
	public static int CalcPhysicsDamge(int attack, int defense)
	{
		return -Mathf.Max(1, attack - defense);
	}
}
