/*
 * Fills a battle report panel for one side: the player's name, power, city, alliance and
 * coordinates, plus a table of troops grouped by name and a survival progress bar. SetTroopData
 * clears earlier rows, then spawns from PrefabManager a label and a HorizontalTroopList per troop
 * name under troopTable. Clear hands them back. Start must run before Clear, because Clear
 * restores the template names that Start records. The table is repositioned only after every
 * spawned list reports being positioned, through OnTablePositioned.
 */
#region

using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

#endregion

public class TroopsPagePlayerInfo : MonoBehaviour
{
    public UIProgressBar troopProgress;

    public UITable troopTable;

    public UILabel labelAlliance;
    public UILabel labelName;
    public UILabel cityName;
    public UISprite spritePlayerPortrait;
    public UILabel currentPower;
    public UILabel labelK;
    public UILabel labelX;
    public UILabel labelY;

    public GameObject allianceDataContainer;

    public UILabel troopTypeLabelTemplate;
    public HorizontalTroopList troopInfoTableTemplate;

    /// <summary>
    /// Template object names taken in Start, given back to spawned objects before they are returned
    /// to PrefabManager.
    /// </summary>
    private string _troopTableEntryName;
    private string _troopLabelEntryName;
    private readonly List<HorizontalTroopList> _troopTableEntries = new List<HorizontalTroopList>();
    private readonly List<UILabel> _troopLabelEntries = new List<UILabel>();

    /// <summary>
    /// Name for the next spawned object; Clear resets it to 'a'.
    /// </summary>
    private char _currentChar = 'a';

    public void Start()
    {
        _troopTableEntryName = troopInfoTableTemplate.gameObject.name;
        _troopLabelEntryName = troopTypeLabelTemplate.gameObject.name;
    }

    /// <summary>
    /// unitMap maps each troop to a pair of (maximum count, current count). The bar shows current
    /// over maximum, summed across all troops.
    /// </summary>
    public void SetTroopData(Dictionary<TroopInfo, KeyValuePair<int, int>> unitMap)
    {
        Clear();
        int totalCount = 0;
        int currentCount = 0;
        // Groups entries by m_Name so that troops sharing a name go into one HorizontalTroopList.
        Dictionary<string, List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>> troopsByName = new Dictionary<string, List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>>();
        foreach (KeyValuePair<TroopInfo, KeyValuePair<int, int>> unit in unitMap)
        {
            TroopInfo troop = unit.Key;
            if (!troopsByName.ContainsKey(troop.m_Name))
                troopsByName.Add(troop.m_Name, new List<KeyValuePair<TroopInfo, KeyValuePair<int, int>>>());

            troopsByName[troop.m_Name].Add(unit);
        }

        foreach (string troopName in troopsByName.Keys)
        {
            GameObject entry;
            UILabel label;

            entry = PrefabManager.Instance.Spawn(troopTypeLabelTemplate.gameObject, troopTable.gameObject.transform);
            label = entry.GetComponent<UILabel>();
            label.text = ScriptLocalization.Get(troopName);
            // Each spawned object takes the next character as its name, so a group's label is
            // named just before its list: 'a' then 'b', then 'c' and 'd' for the next group.
            entry.name = _currentChar.ToString();
            _currentChar++;
            entry.SetActive(true);
            _troopLabelEntries.Add(label);
            entry = PrefabManager.Instance.Spawn(troopInfoTableTemplate.gameObject, troopTable.gameObject.transform);
            entry.name = _currentChar.ToString();
            _currentChar++;
            var troopList = entry.GetComponent<HorizontalTroopList>();
            entry.SetActive(true);
            troopList.OnTablePositioned += OnTablePositioned;
            troopList.SetData(troopsByName[troopName]);
            _troopTableEntries.Add(troopList);
        }

        foreach (TroopInfo key in unitMap.Keys)
        {
            int maxCount = unitMap[key].Key;
            totalCount += maxCount;
            int value = unitMap[key].Value;
            currentCount += value;
        }

        // An empty map shows a full bar. Example: maxima 200 and 100 with current 150 and 90 give
        // 240 / 300 = 0.8.
        if (totalCount == 0)
            troopProgress.value = 1f;
        else if (currentCount == totalCount)
            troopProgress.value = 1f;
        else if (totalCount - currentCount == 0)
            troopProgress.value = 0.0f;
        else
            troopProgress.value = currentCount / (float)totalCount;
    }

    public void SetPlayerInfo(Hashtable ht, bool isAttacker)
    {
        if (ht == null)
            return;

        // ht must hold an "attacker" and a "defender" table; isAttacker picks which one this panel
        // shows.
        Hashtable side = !isAttacker ? ht["defender"] as Hashtable : ht["attacker"] as Hashtable;
        SetPlayerData(side);
        // The side's own kingdom and tile, as the report gives them.
        Coordinate coord = new Coordinate(int.Parse(side["k"].ToString()), int.Parse(side["x"].ToString()), int.Parse(side["y"].ToString()));
        labelK.text = coord.K.ToString();
        labelX.text = coord.X.ToString();
        labelY.text = coord.Y.ToString();
    }

    /// <summary>
    /// Each list is cleared, deactivated and renamed to its template name before
    /// PrefabManager.Destroy, then the tracking lists are emptied.
    /// </summary>
    public void Clear()
    {
        _currentChar = 'a';
        foreach (var item in _troopTableEntries)
        {
            item.Clear();

            var entry = item.gameObject;
            entry.SetActive(false);
            entry.name = _troopTableEntryName;
            PrefabManager.Instance.Destroy(entry, true);
        }

        _troopTableEntries.Clear();

        foreach (var item in _troopLabelEntries)
        {
            var entry = item.gameObject;
            entry.SetActive(false);
            entry.name = _troopLabelEntryName;
            PrefabManager.Instance.Destroy(entry, true);
        }

        _troopLabelEntries.Clear();
    }

    private void SetPlayerData(Hashtable side)
    {
        // A side without a name is shown as the localized "Monster".
        labelName.text = side.ContainsKey("name") ? side["name"].ToString() : ScriptLocalization.Get("Monster");

        // The power and city labels are hidden when their keys are absent.
        if (side.ContainsKey("end_power"))
        {
            int powerNum = int.Parse(side["end_power"].ToString());
            currentPower.text = powerNum.ToString();
            currentPower.gameObject.SetActive(true);
        }
        else
        {
            currentPower.gameObject.SetActive(false);
        }

        if (side.ContainsKey("city_name"))
        {
            cityName.text = side["city_name"] as string;
            cityName.gameObject.SetActive(true);
        }
        else
        {
            cityName.gameObject.SetActive(false);
        }

        // With no alliance table the whole alliance block is hidden; otherwise it reads "(acronym)
        // name".
        var alliance = side["alliance"] as Hashtable;
        if (alliance == null)
        {
            allianceDataContainer.SetActive(false);
        }
        else
        {
            string allianceName = alliance["name"] as string;
            labelAlliance.text = "(" + alliance["acronym"] + ") " + allianceName;
            allianceDataContainer.SetActive(true);
            allianceDataContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Each list unsubscribes after its first callback. repositionNow becomes true only when every
    /// list in _troopTableEntries reports positioned.
    /// </summary>
    private void OnTablePositioned(HorizontalTroopList troopList)
    {
        troopList.OnTablePositioned -= OnTablePositioned;
        bool positioned = true;
        foreach (var item in _troopTableEntries)
        {
            positioned &= item.positioned;
        }

        troopTable.repositionNow = positioned;
    }
}
