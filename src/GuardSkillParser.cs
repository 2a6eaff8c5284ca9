/*
 * Builds a GuardSkill from a skill script's JSON: the "Take" string plus one GuardEventData per
 * table in "Stages", typed from its "Event" and filled by GuardEventDataParser. A missing script,
 * a non-table root, no "Stages" list or an empty Take gives null.
 */
using UnityEngine;
using System.Collections;


public static class GuardSkillParser
{
    public static GuardSkill Parse(GameObject go, TextAsset script)
    {
        if (!script)
        {
            return null;
        }
        var data = Utils.Json2Object(script.text, true) as Hashtable;
        if (data == null)
        {
            return null;
        }
        var list = data["Stages"] as ArrayList;
        if (list == null)
        {
            return null;
        }
        var take = data["Take"] as string;
        if (string.IsNullOrEmpty(take))
        {
            return null;
        }
        var skill = new GuardSkill();
        skill.Take = data["Take"] as string;
        for (int i = 0; i < list.Count; ++i)
        {
            var stage = list[i] as Hashtable;
            // Entries that are not tables are skipped, so the list can be shorter than "Stages".
            if (stage != null)
            {
                GuardEventData eventData = new GuardEventData();
                eventData.EventType = ParseEventType(stage["Event"] as string);
                // Stays null when the stage has no "Actions" list.
                eventData.Actions = GuardEventDataParser.ParseActions(go, stage);
                skill.EventDataList.Add(eventData);
            }
        }
        return skill;
    }

    static GuardEventType ParseEventType(string eventType)
    {
        var type = GuardEventType.Unknown;
        try
        {
            // Enum.Parse throws on a null, empty or unknown name, and the catch turns each of
            // these into Unknown; a stage with no "Event" key, for example, gets Unknown.
            type = (GuardEventType)System.Enum.Parse(typeof(GuardEventType), eventType);
        }
        catch
        {
            type = GuardEventType.Unknown;
        }
        return type;
    }


}
