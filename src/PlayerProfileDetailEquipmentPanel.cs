using UnityEngine;

/// <summary>
/// The worn equipment of the player a profile shows, one slot per equipment type.
/// </summary>
public class PlayerProfileDetailEquipmentPanel : MonoBehaviour
{
	public PlayerProfileDetailEquipmentSlot[] slots = new PlayerProfileDetailEquipmentSlot[0];

	public void SetData(DB.UserData userData)
	{
		foreach (PlayerProfileDetailEquipmentSlot slot in slots)
		{
			slot.SetData(userData);
		}
	}
}
