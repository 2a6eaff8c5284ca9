using UnityEngine;

/// <summary>
/// The mark over a map tile that tells whose march holds it: the player's, an ally's or an
/// enemy's; none while nobody holds it. It draws in the tile's sorting layer.
/// </summary>
public class SpriteIndicator : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_Mine;
	[SerializeField]
	protected GameObject m_Ally;
	[SerializeField]
	protected GameObject m_Enemy;

	public void UpdateUI(TileData tileData)
	{
		bool held = tileData != null && tileData.OwnerID != 0;
		bool mine = held && tileData.OwnerID == PlayerData.inst.uid;
		bool ally = held && !mine && tileData.AllianceID != 0 && tileData.AllianceID == PlayerData.inst.allianceId;
		SetActive(m_Mine, mine);
		SetActive(m_Ally, ally);
		SetActive(m_Enemy, held && !mine && !ally);
	}

	public void SetSortingLayerID(ISortingLayerCalculator calculator)
	{
		int sortingLayerID = calculator.GetSortingLayerID();
		foreach (Renderer item in GetComponentsInChildren<Renderer>(true))
		{
			item.sortingLayerID = sortingLayerID;
		}
	}

	private static void SetActive(GameObject go, bool active)
	{
		if (go != null)
		{
			go.SetActive(active);
		}
	}
}
