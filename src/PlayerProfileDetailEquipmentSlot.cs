/*
 * Shows one equipment slot of a user's profile. SetData finds the item this user has equipped in
 * the slot's type, loads the type's category icon, and switches between the equipped and the empty
 * view. Pressing shows a delayed item tip anchored on the border and releasing stops it, while a
 * click shows the tip at once. Both tips appear only when an item with a positive equipment id is
 * cached. SetData must run before these handlers, since they read the item it stores.
 */
using UnityEngine;

public class PlayerProfileDetailEquipmentSlot : MonoBehaviour {
	[SerializeField] private GameObject m_Equipped;
	[SerializeField] private GameObject m_Unequipped;
	[SerializeField] private UITexture m_ItemIcon;
	[SerializeField] private UITexture m_ItemQuality;
	[SerializeField] private UITexture m_ItemCategory;
	[SerializeField] private HeroItemType m_EquipmentType;
	[SerializeField] private Transform m_Border;

	private DB.UserData m_UserData;
	private DB.InventoryItemData m_ItemData;

	public void SetData(DB.UserData userData) {
		m_UserData = userData;
		// Null when the user has nothing equipped of this type; UpdateSlot then hides the equipped
		// view and shows the empty one.
		m_ItemData = DB.DBManager.inst.GetInventory(BagType.Hero).GetEquippedItemByType(m_UserData.uid, (int)m_EquipmentType);
		UpdateCategory();
		UpdateSlot();
	}

	public void OnPressHandler() {
		if (m_ItemData != null && m_ItemData.equipment.itemID > 0) {
			Utils.DelayShowTip(m_ItemData.equipment.itemID,
			                   m_Border,
			                   m_ItemData.itemId,
			                   m_ItemData.uid);
		}
	}

	public void OnReleaseHandler() {
		Utils.StopShowItemTip();
	}

	public void OnClicked() {
		if (m_ItemData != null && m_ItemData.equipment.itemID > 0) {
			Utils.ShowItemTip(m_ItemData.equipment.itemID,
			                  m_Border,
			                  m_ItemData.itemId,
			                  m_ItemData.uid);
		}
	}

	private void UpdateCategory() {
		// The icon path uses the enum's numeric value, so a type whose value is 3 loads
		// icon_equipment_3.
		string path = "Texture/Equipment/icon_equipment_" + (int)m_EquipmentType;
		BuilderFactory.Instance.HandyBuild(m_ItemCategory, path, null);
	}

	private void UpdateSlot() {
		if (m_ItemData != null) {
			BuilderFactory.Instance.HandyBuild(m_ItemIcon, m_ItemData.equipment.ImagePath, null);
			BuilderFactory.Instance.HandyBuild(m_ItemQuality, m_ItemData.equipment.QualityImagePath, null);
			m_Equipped.SetActive(true);
			m_Unequipped.SetActive(false);
		} else {
			m_Equipped.SetActive(false);
			m_Unequipped.SetActive(true);
		}
	}
}
