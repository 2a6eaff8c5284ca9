using UnityEngine;

/// <summary>
/// One of the hero's equipment sets (numbered from 1): its number, marked when it is the set worn.
/// </summary>
public class EquipmentSwitchSlot : MonoBehaviour
{
	public UILabel indexLabel;
	public GameObject current;

	public void SetData(EquipmentType type, int index, int currentIndex)
	{
		indexLabel.text = index.ToString();
		current.SetActive(index == currentIndex);
	}
}
