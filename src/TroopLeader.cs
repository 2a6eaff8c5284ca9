/*
 * Describes one side's leader in a war report and converts its data for display. SetLegend keeps
 * only the legend tables whose uid matches this leader's uid. SummarizeBoostDetail turns
 * boosts_detail into BoostInfo.Data entries through the local benefit and property tables, sorted
 * by ascending priority.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;

#endregion

public class TroopLeader
{
    public string k;
    public string x;
    public string y;
    public string uid;
    public string alliance_id;
    public string name;
    public string acronym;
    public string portrait;
    public string icon;
    public Hashtable dragon;
    public List<Hashtable> legends;
    public int kingdom_coin;

    public Dictionary<string, string> rewards;
    public Dictionary<string, string> boosts_detail;

    public void SetLegend(List<Hashtable> _legends)
    {
        // A null input leaves legends as it was; otherwise the list is reused or created, then
        // refilled.
        if (_legends == null) return;
        if (legends != null) legends.Clear();
        else legends = new List<Hashtable>();
        foreach (Hashtable ht in _legends)
        {
            if (ht["uid"].ToString() == uid.ToString())
            {
                legends.Add(ht);
            }
        }
    }

    public void SummarizeBoostDetail(ref List<BoostInfo.Data> boostdetail)
    {
        // Returns before clearing, so a null boosts_detail leaves the caller's list unchanged.
        if (boosts_detail == null) return;
        boostdetail.Clear();
        foreach (string bd in boosts_detail.Keys)
        {
            BoostInfo.Data ndata = new BoostInfo.Data();
            // Each boost key is mapped to a long property id. Ids without a PropertyDefinition are
            // logged and skipped.
            string localid = DB.DBManager.inst.DB_Local_Benefit.GetLongID(bd);
            PropertyDefinition pd = ConfigManager.inst.DB_Properties[localid];
            if (pd != null)
            {
                ndata.name = pd.Name;
                ndata.enhance = float.Parse(boosts_detail[bd]);
                ndata.pri = pd.Priority;
                ndata.ispercent = (pd.Format == PropertyDefinition.FormatType.Percent);
                boostdetail.Add(ndata);
            }
            else
            {
                Debug.LogWarning("wrong boost~~~ " + localid);
            }
        }
        boostdetail.Sort((BoostInfo.Data b1, BoostInfo.Data b2) =>
        {
            return b1.pri - b2.pri;
        });

    }

}
