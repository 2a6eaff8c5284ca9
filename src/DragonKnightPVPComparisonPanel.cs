/*
 * Fills one side of the dragon knight PVP comparison. Every equipment slot gets the same knight
 * data, the three talent counts go into localized labels, and one row per benefit key is added to
 * the table. Each row compares this side's value for the key with the other side's, so the popup
 * passes the two knights to its two panels in swapped roles.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonKnightPVPComparisonPanel : MonoBehaviour
{
    public GameObject m_ItemPrefab;
    public GameObject m_ItemPrefabLast;    
    public GameObject m_NoBenefit;
    public GameObject m_Guard;
    public DragonKnightEquipmentSlot[] m_EquipmentSlots;
    public UILabel m_Talent1;
    public UILabel m_Talent2;
    public UILabel m_Talent3;
    public UITable m_Table;

    public void SetData(DB.UserData you, DB.DragonKnightData yourDK, DB.DragonKnightData otherDK, Dictionary<string, string> benefits, int talent1, int talent2, int talent3)
    {
        // Each slot selects its own equipment type, so passing the same knight to all of them
        // fills the whole set.
        for(int i = 0; i < m_EquipmentSlots.Length; ++i)
        {            
            m_EquipmentSlots[i].SetData(yourDK);
        }
        m_Talent1.text = string.Format(Utils.XLAT("dragon_knight_pvp_warrior_num"), talent1);
        m_Talent2.text = string.Format(Utils.XLAT("dragon_knight_pvp_knight_num"), talent2);
        m_Talent3.text = string.Format(Utils.XLAT("dragon_knight_pvp_mage_num"), talent3);
        CompareBenefits(yourDK, otherDK, benefits);
    }

    private void CompareBenefits(DB.DragonKnightData yourDK, DB.DragonKnightData otherDK, Dictionary<string, string> benefits)
    {
        // With no benefit keys, a single placeholder row is added instead of comparison rows.
        if(benefits.Count == 0)
        {
            var row = GameObject.Instantiate(m_NoBenefit);
            row.transform.parent = m_Table.transform;
            row.transform.localPosition = Vector3.zero;
            row.transform.localRotation = Quaternion.identity;
            row.transform.localScale = Vector3.one;
            Reposition();
            return;
        }
        
        var yourBenefits = yourDK.Benefits;
        var otherBenefits = otherDK.Benefits;
        // The last key gets the separate last-row prefab: with three keys, rows 0 and 1 use
        // m_ItemPrefab and row 2 uses m_ItemPrefabLast.
        var index = benefits.Count - 1;
        var count = 0;
        foreach (KeyValuePair<string, string> pair in benefits)
        {
            GameObject row = null;
            if (count == index)
            {
                row = GameObject.Instantiate(m_ItemPrefabLast);
            }
            else
            {
                 row = GameObject.Instantiate(m_ItemPrefab);
            }
            row.SetActive(true);
            row.transform.parent = m_Table.transform;
            row.transform.localPosition = Vector3.zero;
            row.transform.localRotation = Quaternion.identity;
            row.transform.localScale = Vector3.one;

            var shortId = pair.Key;
            // A key missing from one knight's benefits compares as 0.
            var yourValue = (yourBenefits.ContainsKey(shortId)) ? yourBenefits[shortId] : 0;
            var otherValue = (otherBenefits.ContainsKey(shortId)) ? otherBenefits[shortId] : 0;
            // Keys are short ids, mapped to a property id and then to the property definition that
            // supplies the name and format.
            var id = ConfigManager.inst.DB_Properties.GetIDByShortKey(shortId);
            var prop = ConfigManager.inst.DB_Properties[id];
            var renderer = row.GetComponent<DragonKnightPVPBenefitRenderer>();
            renderer.SetData(prop, yourValue, otherValue);

            count++;
        }
        Reposition();
    }

    private void Reposition()
    {
        // Detaching and reattaching makes the guard the table's last child before the table lays
        // out its children.
        m_Guard.transform.parent = null;
        m_Guard.transform.parent = m_Table.transform;
        m_Table.Reposition();
    }
}
