/*
 * Shows one equipment slot of a dragon knight, with the equipment type chosen in the inspector.
 * SetData finds the item of that type equipped for the knight's user in the DragonKnight
 * inventory. It then builds the icon, quality and category textures and stores three ids. The
 * click, press and release handlers pass those stored ids to the item tip, so the tip reflects
 * what the latest SetData found.
 */
using UnityEngine;

public class DragonKnightEquipmentSlot : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Equipped;
    [SerializeField]
    private GameObject m_Unequipped;
    [SerializeField]
    private UITexture m_ItemIcon;
    [SerializeField]
    private UITexture m_ItemQuality;
    [SerializeField]
    private UITexture m_ItemCategory;
    [SerializeField]
    private HeroItemType m_EquipmentType;
    [SerializeField]
    private Transform m_Border;

    private DB.DragonKnightData m_DKData;
    private int _itemId;
    private long _equipmentId;
    private long _userId;

    public void SetData(DB.DragonKnightData dkData)
    {
        m_DKData = dkData;
        var inv = DB.DBManager.inst.GetInventory(BagType.DragonKnight);
        var item = inv.GetEquippedItemByType(m_DKData.UserId, (int)m_EquipmentType);
        // With nothing equipped the slot shows itself empty and the tip handlers get zero ids.
        if(item != null)
        {
            // The equipped and unequipped objects follow the item's own isEquipped flag.
            var equipped = item.isEquipped;
            // Two ids are kept, the equipment's itemID and the inventory item's itemId, and both
            // go to the tip calls.
            _itemId = item.equipment.itemID;
            _equipmentId = item.itemId;
            _userId = m_DKData.UserId;
            m_Equipped.SetActive(equipped);
            m_Unequipped.SetActive(!equipped);
            BuilderFactory.Instance.HandyBuild(m_ItemIcon, item.equipment.ImagePath);
            BuilderFactory.Instance.HandyBuild(m_ItemQuality, item.equipment.QualityImagePath);
            BuilderFactory.Instance.HandyBuild(m_ItemCategory, ConfigEquipmentMainInfo.GetCategoryPath(m_EquipmentType, BagType.DragonKnight));
        }
        else
        {
            _itemId = 0;
            _equipmentId = 0;
            _userId = 0;
            m_Equipped.SetActive(false);
            m_Unequipped.SetActive(true);
            BuilderFactory.Instance.Release(m_ItemIcon);
            BuilderFactory.Instance.Release(m_ItemQuality);
        }
    }

    public void OnItemClick()
    {
        Utils.ShowItemTip(_itemId, m_Border, _equipmentId, _userId);
    }

    /// <summary>
    /// Press starts a delayed tip; release stops it.
    /// </summary>
    public void OnItemPress()
    {
        Utils.DelayShowTip(_itemId, m_Border, _equipmentId, _userId);
    }
    
    public void OnItemRelese()
    {
        Utils.StopShowItemTip();
    }
}
