/*
 * Holds a war report's parsed content, both leaders and their troop details, and derives the
 * outcome and display summaries. IsWinner decides the result from the viewer's side, and
 * SummarizeResourceReward uses it to sign the resource amounts. The Summarize methods fill
 * collections supplied by the caller, one entry per troop detail, keyed by name with the lord
 * level appended. The CalculateAll methods add up the matching TroopDetail totals over a list.
 */
#region

using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

#endregion

public class WarReportContent
{
    /// <summary>
    /// Prefix for the resource icon textures, giving for example
    /// "Texture/BuildingConstruction/food_icon".
    /// </summary>
    public const string iconpath = "Texture/BuildingConstruction/";

    public string k;
    public string x;
    public string y;
    public bool disastrous;
    public bool is_attacker;
    public int artifact;
    public Dictionary<string, string> resources;
    public DragonXP dragon_attr;
    public string winner_uid;
    public TroopLeader attacker;
    public TroopLeader defender;
    public List<Hashtable> legend;
    public List<TroopDetail> attacker_troop_detail;
    public List<TroopDetail> defender_troop_detail;

    public bool IsAttacker()
    {
        return is_attacker;
    }

    /// <summary>
    /// A disastrous report is always a loss. Otherwise the viewer wins when winner_uid equals the
    /// uid of the side chosen by is_attacker.
    /// </summary>
    public bool IsWinner()
    {
        if (disastrous)
            return false;
        TroopLeader ownSide;
        if (IsAttacker())
            ownSide = attacker;
        else
            ownSide = defender;

        if (winner_uid == ownSide.uid)
            return true;
        else
            return false;
    }

    public bool TargetIsMonster()
    {
        // Compares the defender's name with "monster" exactly, so case matters.
        return "monster" == defender.name;
    }

    /// <summary>
    /// Appends exactly four entries to res, in the order food, wood, ore, silver, without clearing
    /// it first. Amounts carry "+" on a win and "-" otherwise, so a null resources table yields
    /// "+0" or "-0" for all four.
    /// </summary>
    public void SummarizeResourceReward(ref List<IconData> res)
    {
        IconData iconData = null;
        bool iswin = IsWinner();
        string plusorminus = "+";
        if (!iswin)
            plusorminus = "-";
        if (resources == null)
        {
            iconData = new IconData(iconpath + "food_icon", plusorminus + 0L);
            res.Add(iconData);
            iconData = new IconData(iconpath + "wood_icon", plusorminus + 0L);
            res.Add(iconData);
            iconData = new IconData(iconpath + "ore_icon", plusorminus + 0L);
            res.Add(iconData);
            iconData = new IconData(iconpath + "silver_icon", plusorminus + 0L);
            res.Add(iconData);
        }
        else
        {
            string amount = "0";
            string shownAmount = "0";
            // TryGetValue sets amount to null for a missing key, which shows as "0". A present
            // value must parse as int before FormatShortThousands shortens it.
            resources.TryGetValue("food", out amount);
            if (amount == null) shownAmount = "0";
            else shownAmount = Utils.FormatShortThousands(int.Parse(amount));
            iconData = new IconData(iconpath + "food_icon", plusorminus + shownAmount);
            res.Add(iconData);

            resources.TryGetValue("wood", out amount);
            if (amount == null) shownAmount = "0";
            else shownAmount = Utils.FormatShortThousands(int.Parse(amount));
            iconData = new IconData(iconpath + "wood_icon", plusorminus + shownAmount);
            res.Add(iconData);

            resources.TryGetValue("ore", out amount);
            if (amount == null) shownAmount = "0";
            else shownAmount = Utils.FormatShortThousands(int.Parse(amount));
            iconData = new IconData(iconpath + "ore_icon", plusorminus + shownAmount);
            res.Add(iconData);

            resources.TryGetValue("silver", out amount);
            if (amount == null) shownAmount = "0";
            else shownAmount = Utils.FormatShortThousands(int.Parse(amount));
            iconData = new IconData(iconpath + "silver_icon", plusorminus + shownAmount);
            res.Add(iconData);
        }
    }

    /// <summary>
    /// Each detail gets its own freshly summarized dictionary. Its key is the name, plus " Lv." and
    /// the lord level when that level is non-zero, as in "name Lv.12". Dictionary.Add throws on a
    /// duplicate key, so two details with the same label cannot both be added.
    /// </summary>
    public void SummarizeAllTroopDetail(List<TroopDetail> tds, ref Dictionary<string, Dictionary<string, List<SoldierInfo.Data>>> allmytroopdetail)
    {
        if (tds == null)
            return;
        foreach (TroopDetail td in tds)
        {
            Dictionary<string, List<SoldierInfo.Data>> troopdetail = new Dictionary<string, List<SoldierInfo.Data>>();

            td.SummarizeTroopDetail(ref troopdetail);
            string nameLabel = td.name;
            if (td.lord_level != 0)
            {
                nameLabel += " Lv." + td.lord_level;
            }
            allmytroopdetail.Add(nameLabel, troopdetail);
        }
    }

    public void SummarizeAllDragonDetail(
        List<TroopDetail> tds,
        ref Dictionary<string, Hashtable> alldragondetail
    )
    {
        if (tds == null) return;
        foreach (TroopDetail td in tds)
        {
            string nameLabel = td.name;
            if (td.lord_level != 0)
            {
                nameLabel += " Lv." + td.lord_level;
            }
            // Stores the detail's dragon table as is, which may be null.
            alldragondetail.Add(nameLabel, td.dragon);
        }
    }

    public void SummarizeAllLegendDetail(
        List<TroopDetail> tds,
        ref Dictionary<string, List<Hashtable>> alllegenddetail
    )
    {
        if (tds == null) return;
        foreach (TroopDetail td in tds)
        {
            string nameLabel = td.name;
            if (td.lord_level != 0)
            {
                nameLabel += " Lv." + td.lord_level;
            }
            // Labels match those above; the detail's legends list itself is stored, and it may be
            // null.
            alllegenddetail.Add(nameLabel, td.legends);
        }
    }

    /// <summary>
    /// Unlike the Summarize methods, these totals expect a non-null list.
    /// </summary>
    public long CalculateAllTroop(List<TroopDetail> tds)
    {
        long retAllTroop = 0;
        foreach (TroopDetail td in tds)
        {
            retAllTroop += td.CalculateTroop();
        }

        return retAllTroop;
    }

    public long CalculateAllTroopSurvive(List<TroopDetail> tds)
    {
        long retAllTroopSurvive = 0;
        foreach (TroopDetail td in tds)
        {
            retAllTroopSurvive += td.CalculateTroopSurvived();
        }

        return retAllTroopSurvive;
    }
    public long CalculateAllTroopWound(List<TroopDetail> tds)
    {
        long retAllTroopWound = 0;
        foreach (TroopDetail td in tds)
        {
            retAllTroopWound += td.CalculateTroopWounded();
        }

        return retAllTroopWound;
    }
    /// <summary>
    /// Adds lost plus wounded for each detail. Example: 100 start, 60 end and 25 wounded give 15 +
    /// 25 = 40, which is start minus survivors.
    /// </summary>
    public long CalculateAllTroopNotGood(List<TroopDetail> tds)
    {
        long retAllTroopNotGood = 0;
        foreach (TroopDetail td in tds)
        {
            retAllTroopNotGood += td.CalculateTroopLost();
            retAllTroopNotGood += td.CalculateTroopWounded();
        }

        return retAllTroopNotGood;
    }
    public long CalculateAllTroopLost(List<TroopDetail> tds)
    {
        long retAllTroopLost = 0;
        foreach (TroopDetail td in tds)
        {
            retAllTroopLost += td.CalculateTroopLost();
        }

        return retAllTroopLost;
    }

    public long CalculateAllTroopKill(List<TroopDetail> tds)
    {
        long retAllTroopKill = 0;
        foreach (TroopDetail td in tds)
        {
            retAllTroopKill += td.CalculateTroopKill();
        }

        return retAllTroopKill;
    }

    /// <summary>
    /// Adds up CalculatePowerLost, which counts wounded troops as lost power.
    /// </summary>
    public long CalculateAllPowerLost(List<TroopDetail> tds)
    {
        long retAllPowerLost = 0;
        foreach (TroopDetail td in tds)
        {
            retAllPowerLost += td.CalculatePowerLost();
        }

        return retAllPowerLost;
    }
}
