/*
 * Base for one scripted guard action: Decode copies the table's "Action" name into Action, and
 * Process, empty here, applies the action to a player.
 */
using UnityEngine;
using System.Collections;


public class GuardAction
{
    public string Action;

    public virtual void Decode(GameObject go, object orgData)
    {
        var data = orgData as Hashtable;
        DB.DatabaseTools.UpdateData(data, "Action", ref Action);
    }

    public virtual void Process(RoundPlayer player)
    {
    }
}
