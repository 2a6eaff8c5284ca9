/*
 * Holds one participant's troop counts from a war report, keyed by unit id, with each count kept
 * as a decimal string. It turns them into totals and per-type display rows. Every calculation
 * parses those strings with long.Parse, so a non-numeric count throws, while a missing dictionary
 * counts as zero. Power, type, icon, name and tier come from ConfigManager's unit statistics
 * table, looked up by the same keys. WarReportContent adds these per-detail results across a list
 * of details.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Internal;

#endregion

public class TroopDetail
{
    public string uid;
    public string name;
    public string acronym;
    public string portrait;
    public string icon;
    public int lord_level;
    public List<Hashtable> legends;
    public Dictionary<string, string> kill_troops;
    public Dictionary<string, string> start_troops;
    public Dictionary<string, string> end_troops;
    public Dictionary<string, string> wounded_troops;
    public Hashtable dragon;
    public string legend_id;
    public List<string> skills;

    /// <summary>
    /// Cache behind SkillsInt64, filled on first read.
    /// </summary>
    private List<long> skillsInt64;

    public long LegendInt64
    {
        get
        {
            // Returns 0 when no legend id is set; otherwise the id must parse as a long.
            if (legend_id == null) return 0L;
            return long.Parse(legend_id);
        }
    }

    public List<long> SkillsInt64
    {
        get
        {
            // Parsed once and then cached, so later changes to skills are not reflected. Returns
            // null, not an empty list, when skills is null.
            if (skills == null) return null;
            if (skillsInt64 != null) return skillsInt64;
            skillsInt64 = new List<long>();
            foreach (string s in skills)
            {
                skillsInt64.Add(long.Parse(s));
            }

            return skillsInt64;
        }
    }

    /// <summary>
    /// Power lost per unit type is (start - end) times the unit's Power, so wounded troops count
    /// toward it. Example: start 100, end 60 and Power 5 give 200. A type absent from end_troops
    /// counts as fully lost.
    /// </summary>
    public long CalculatePowerLost()
    {
        if (start_troops == null)
            return 0;

        long powerLost = 0L;
        foreach (string key in start_troops.Keys)
        {
            string endCount = null;
            if (end_troops != null)
                end_troops.TryGetValue(key, out endCount);
            if (endCount == null) endCount = "0";
            Unit_StatisticsInfo staticData = ConfigManager.inst.DB_Unit_Statistics.GetData(key);
            powerLost += (long.Parse(start_troops[key]) - long.Parse(endCount)) * staticData.Power;
        }

        return powerLost;
    }

    /// <summary>
    /// Counts troops that neither survived nor were wounded: start minus end minus wounded, per
    /// unit type. Example: start 100, end 60 and wounded 25 give 15. Only keys in start_troops are
    /// visited.
    /// </summary>
    public long CalculateTroopLost()
    {
        if (start_troops == null)
            return 0L;

        long troopLost = 0L;
        foreach (string key in start_troops.Keys)
        {
            string endCount = null;
            string woundedCount = null;
            if (end_troops != null) end_troops.TryGetValue(key, out endCount);
            if (wounded_troops != null) wounded_troops.TryGetValue(key, out woundedCount);
            troopLost += long.Parse(start_troops[key]);
            if (endCount != null) troopLost -= long.Parse(endCount);
            if (woundedCount != null) troopLost -= long.Parse(woundedCount);
        }

        return troopLost;
    }

    public long CalculateTroop()
    {
        if (start_troops == null)
            return 0L;

        long total = 0L;
        foreach (string count in start_troops.Values)
        {
            total += long.Parse(count);
        }
        return total;
    }

    /// <summary>
    /// This and the next two totals each add up one dictionary's values and return 0 when that
    /// dictionary is null.
    /// </summary>
    public long CalculateTroopWounded()
    {
        if (wounded_troops == null)
            return 0L;

        long total = 0L;
        foreach (string count in wounded_troops.Values)
        {
            total += long.Parse(count);
        }
        return total;
    }

    public long CalculateTroopSurvived()
    {
        if (end_troops == null)
            return 0L;

        long total = 0L;
        foreach (string count in end_troops.Values)
        {
            total += long.Parse(count);
        }
        return total;
    }

    public long CalculateTroopKill()
    {
        if (kill_troops == null)
            return 0L;

        long total = 0L;
        foreach (string count in kill_troops.Values)
        {
            total += long.Parse(count);
        }
        return total;
    }

    /// <summary>
    /// Rebuilds troopdetail from scratch, with one SoldierInfo.Data per unit type in start_troops.
    /// Entries are grouped into lists by the unit's Type. The dictionary is cleared even when
    /// start_troops is null, so the caller then gets an empty result.
    /// </summary>
    public void SummarizeTroopDetail(ref Dictionary<string, List<SoldierInfo.Data>> troopdetail)
    {
        troopdetail.Clear();
        if (start_troops == null)
            return;

        foreach (string key in start_troops.Keys)
        {

            Unit_StatisticsInfo staticData = ConfigManager.inst.DB_Unit_Statistics.GetData(key);
            string typeKey = staticData.Type;

            SoldierInfo.Data d = new SoldierInfo.Data();
            d.icon = staticData.Troop_ICON;
            d.name = ScriptLocalization.Get(staticData.Troop_Name_LOC_ID);
            d.level = Utils.GetRomaNumeralsBelowTen(staticData.Troop_Tier);
            d.priority = staticData.Priority;

            string endCount = null;
            string woundedCount = null;
            string killCount = null;
            if (end_troops != null) end_troops.TryGetValue(key, out endCount);
            // A missing end, wounded or kill count defaults to zero before parsing.
            if (endCount == null) endCount = "0";
            if (wounded_troops != null) wounded_troops.TryGetValue(key, out woundedCount);
            if (woundedCount == null) woundedCount = "0";
            if (kill_troops != null) kill_troops.TryGetValue(key, out killCount);
            if (killCount == null) killCount = "0";
            // Uses the same formula as CalculateTroopLost: 100 start, 60 end and 25 wounded give
            // 15 dead.
            d.dead = long.Parse(start_troops[key]) - long.Parse(endCount) - long.Parse(woundedCount);
            d.survived = long.Parse(endCount);
            d.wounded = long.Parse(woundedCount);
            d.kill = long.Parse(killCount);

            if (troopdetail.ContainsKey(typeKey))
            {
                troopdetail[typeKey].Add(d);
            }
            else
            {
                List<SoldierInfo.Data> list = new List<SoldierInfo.Data>();
                list.Add(d);
                troopdetail.Add(typeKey, list);
            }
        }
        
        foreach (KeyValuePair<string, List<SoldierInfo.Data>> pair in troopdetail)
        {
            // Computing s2 - s1 puts higher priority first.
            pair.Value.Sort((SoldierInfo.Data s1, SoldierInfo.Data s2) => { return s2.priority - s1.priority; });
        }
    }
}
