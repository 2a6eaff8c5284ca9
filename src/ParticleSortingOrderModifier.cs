using UnityEngine;

/// <summary>
/// Puts the particle renderers of its object and children in its sorting layer and order, each
/// frame, so that a change takes effect at once.
/// </summary>
public class ParticleSortingOrderModifier : MonoBehaviour
{
	public string SortingLayerName = "Default";
	public int SortingOrder;

	void Update()
	{
		foreach (Renderer item in GetComponentsInChildren<Renderer>(true))
		{
			item.sortingLayerName = SortingLayerName;
			item.sortingOrder = SortingOrder;
		}
	}
}
