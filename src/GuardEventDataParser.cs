using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Builds GuardAction objects from JSON skill scripts.
/// </summary>
public static class GuardEventDataParser
{
    static Dictionary<string, int> stages;

    public static Dictionary<string, GuardAction> ParseActions(GameObject go, TextAsset script)
    {
        return ParseActions(go, Utils.Json2Object(script.text, true));
    }

    /// <summary>
    /// Returns null when the data is not a table or has no "Actions" list. Actions that share a
    /// name overwrite each other, so the last one wins; an action of an unknown type is left out.
    /// </summary>
    public static Dictionary<string, GuardAction> ParseActions(GameObject go, object orgData)
    {
        var data = orgData as Hashtable;
        if (data == null)
        {
            return null;
        }
        var datas = data["Actions"] as ArrayList;
        if (datas == null)
        {
            return null;
        }
        var actions = new Dictionary<string, GuardAction>();
        for (int i = 0; i < datas.Count; ++i)
        {
            var action = ParseAction(go, datas[i]);
            if (action != null)
            {
                actions[action.Action] = action;
            }
        }
        return actions;
    }

    /// <summary>
    /// The "Action" value picks the subclass. A type not listed here gives null, and ParseActions
    /// leaves that entry out.
    /// </summary>
    static GuardAction ParseAction(GameObject go, object data)
    {
        GuardAction action = null;
        var hash = data as Hashtable;
        var actionType = hash["Action"] as string;
        switch (actionType)
        {
            case "AttackHit":
                action = new GuardActionAttackHit();
                break;
            case "SpellHit":
                action = new GuardActionSpellHit();
                break;
            case "SpellEnd":
                action = new GuardActionSpellEnd();
                break;
            case "VFX":
                action = new GuardActionVFX();
                break;
            case "SFX":
                action = new GuardActionSFX();
                break;
            default:
                return null;
        }
        action.Decode(go, hash);
        return action;
    }

}
