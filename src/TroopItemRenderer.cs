using UnityEngine;

/// <summary>
/// One troop's cell in a report's troop row: how many went into the battle and how many survived.
/// </summary>
public class TroopItemRenderer : MonoBehaviour
{
	public UILabel startCount;
	public UILabel survivedCount;

	public void SetData(int start, int survived)
	{
		startCount.text = start.ToString();
		survivedCount.text = survived.ToString();
	}
}
