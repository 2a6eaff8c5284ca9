/*
 * Shows one equipment slot of the hero or dragon knight bag, chosen by m_BagType and
 * m_EquipmentType. Start, and each later enable, draws the category icon and then the slot state.
 * An equipped slot shows the item's icons; an empty slot shows a dot when the bag holds equipment
 * of that type. While enabled, hero and bag updates for the local player redraw it. Press shows a
 * delayed item tip, release hides it, and a click opens the hero or dragon knight equipment
 * dialog.
 */
using System;
using DB;
using UI;
using UnityEngine;

public class PlayerProfileEquipmentSlot : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_Dot;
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
    private BagType m_BagType;
    [SerializeField]
    private Transform m_Border;

    /// <summary>
    /// Keeps OnEnable from drawing before Start, because on first activation OnEnable runs before
    /// Start.
    /// </summary>
    private bool m_Start;
    private InventoryItemData m_InventoryItemData;
    #region Private Methods

    void OnEnable()
    {
        if (m_Start)
        {
            UpdateCategory();
            UpdateSlot();
        }
        AddEventHandler();
    }

    void OnDisable()
    {
        RemoveEventHandler();
    }

    void Start() 
    {
        m_Start = true;
        UpdateCategory();
        UpdateSlot();
    }

    private void UpdateCategory()
    {
        string imagePath = ConfigEquipmentMainInfo.GetCategoryPath(m_EquipmentType, m_BagType);
        SetItemCategory(imagePath);
        // The unequipped look is set here and corrected by UpdateSlot, which always follows.
        SetUnequipped(true);
    }

    private void SetUnequipped(bool active)
    {
        if(m_Unequipped != null)
        {
            m_Unequipped.SetActive(active);
        }
    }

    private int GetItemEquipId()
    {
        // Always reads the local player's data, never the profile's target. With no dragon knight
        // or hero data, this returns 0, the empty slot.
        if (m_BagType == BagType.DragonKnight)
        {
            if (PlayerData.inst.dragonKnightData != null)
            {
                if (PlayerData.inst.dragonKnightData != null)
                {
                    return PlayerData.inst.dragonKnightData.equipments.GetSlotEquipID((int)m_EquipmentType);
                }
                return 0;
            }
        }
        else if (m_BagType == BagType.Hero && PlayerData.inst.heroData != null)
        {
            return PlayerData.inst.heroData.equipments.GetSlotEquipID((int)m_EquipmentType);
        }
        return 0;
    }

    /*
        1.The equipment is not equipped and not exists in bag.
        2.The equipment is not equipped and exists in bag.
        3.The equipment was equipped.
     */
    private void UpdateSlot()
    {
        int itemEquipId = GetItemEquipId();
        if (itemEquipId != 0)
        {
            InventoryItemData data = DBManager.inst.GetInventory(m_BagType).GetMyItemByItemID(itemEquipId);
            BuilderFactory.Instance.HandyBuild(m_ItemIcon, data.equipment.ImagePath);
            BuilderFactory.Instance.HandyBuild(m_ItemQuality, data.equipment.QualityImagePath);
            m_Equipped.SetActive(true);
            m_Unequipped.SetActive(false);
            m_Dot.SetActive(false);
        }
        else
        {
            // The dot marks an empty slot that could be filled from what is already in the bag.
            bool hasCurrentType = DBManager.inst.GetInventory(m_BagType).HasMyEquipmentByType((int)m_EquipmentType);
            m_Equipped.SetActive(false);
            m_Unequipped.SetActive(true);
            m_Dot.SetActive(hasCurrentType);
        }
    }

    private void SetItemCategory(string path)
    {
        if (m_ItemCategory != null)
        {
            BuilderFactory.Instance.HandyBuild(m_ItemCategory, path);
        }
    }
    #endregion

    #region EventHandler
    public void OnPressHandler()
    {
        int itemId = GetItemEquipId();
        // With nothing equipped, the item data is null when no item has id 0, and then no tip is
        // shown.
        var itemData = DBManager.inst.GetInventory(m_BagType).GetMyItemByItemID(itemId);

        if (null != itemData)
        {
            Utils.DelayShowTip(itemData.equipment.itemID, m_Border, itemData.itemId, itemData.uid);
        }
    }

    public void OnReleaseHandler()
    {
        Utils.StopShowItemTip();
    }
    #endregion

    /// <summary>
    /// Updates for any uid other than the local player's are ignored.
    /// </summary>
    void OnHeroDataUpdated(long uid)
    {
        if (uid == PlayerData.inst.uid)
        {
            UpdateCategory();
            UpdateSlot();
        }
    }

    /// <summary>
    /// Adapts the inventory event's signature; itemId is ignored and the whole slot is redrawn.
    /// </summary>
    void OnHeroInventoryDataUpdated(long uid, long itemId)
    {
        OnHeroDataUpdated(uid);
    }

    #region Event Hander
    void AddEventHandler()
    {
        DBManager.inst.DB_hero.onDataUpdated += OnHeroDataUpdated;
        // The slot's own bag is watched: equipping or gaining an item updates it.
        DBManager.inst.GetInventory(m_BagType).onDataUpdated += OnHeroInventoryDataUpdated;
    }

    void RemoveEventHandler()
    {
        // Unsubscribes only while GameEngine.IsAvailable, so disabling during shutdown does not
        // reach DBManager.
        if (GameEngine.IsAvailable)
        {
            DBManager.inst.DB_hero.onDataUpdated -= OnHeroDataUpdated;
            DBManager.inst.GetInventory(m_BagType).onDataUpdated -= OnHeroInventoryDataUpdated;
        }
    }
    #endregion

    /// <summary>
    /// Both branches pass the same parameters; only the dialog opened differs.
    /// </summary>
    public void OnClicked()
    {
        if (m_BagType == BagType.Hero)
        {
            PlayerEquipmentDialog.Parameter parameter = new PlayerEquipmentDialog.Parameter();
            parameter.equipmentType = m_EquipmentType;
            parameter.bagType = m_BagType;
            UIManager.inst.OpenDlg("PlayerProfile/PlayerEquipmentDlg", parameter, true, true, true);
        }
        else
        {
            PlayerEquipmentDialog.Parameter parameter = new PlayerEquipmentDialog.Parameter();
            parameter.equipmentType = m_EquipmentType;
            parameter.bagType = m_BagType;
            UIManager.inst.OpenDlg("PlayerProfile/DragonKnightEquipmentDialog", parameter, true, true, true);
        }
    }
}



/////////////////////////////////////////
// Player Profile dlg's property
/////////////////////////////////////////
[System.Serializable]
public class PlayerProfileInfo
{
    /// <summary>
    /// Caption and value label pairs that PlayerProfileDlgDetail fills: each caption gets a
    /// localized name plus a colon, and its value label gets the data.
    /// </summary>
    public UILabel name;	
    public UILabel nameValue;
    public UILabel alliance;	
    public UILabel allianceValue;
    public UILabel kiongdom;	
    public UILabel kingdomValue;
    public UILabel motto;	
    public UILabel mottoValue;
    public UILabel power;	
    public UILabel powerValue;
    public UILabel kill;
    public UILabel killValue;
}
