/*
 * Keeps one GuardEventData per event type. When an animation event of that type reaches
 * OnAnimation, every action of that entry runs with Player. Entries are stored with SetEventData
 * and read with GetEventData or GetAction. Player is passed to each action as it stands, so it
 * must be set before events arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuardEventReceiver : MonoBehaviour
{
    Dictionary<GuardEventType, GuardEventData> _eventDataDict = new Dictionary<GuardEventType, GuardEventData>();

    public RoundPlayer Player { get; set; }

    /// <summary>
    /// Gives null when the type has no data or its entry has no action of that name.
    /// </summary>
    public GuardAction GetAction(GuardEventType eventType, string actionName)
    {
        var data = GetEventData(eventType);
        if (data != null)
        {
            GuardAction action = null;
            data.Actions.TryGetValue(actionName, out action);
            return action;
        }
        return null;
    }

    public void SetEventData(GuardEventData eventData)
    {
        // Storing data again for the same event type replaces the earlier entry.
        _eventDataDict[eventData.EventType] = eventData;
    }

    public GuardEventData GetEventData(GuardEventType eventType)
    {
        GuardEventData eventData = null;
        _eventDataDict.TryGetValue(eventType, out eventData);
        return eventData;
    }

    /// <summary>
    /// Reached by name, as the handler of the clips' animation events. An event type with no data
    /// is ignored, and each action receives Player.
    /// </summary>
    void OnAnimation(GuardEventType type)
    {
        GuardEventData eventData = null;
        _eventDataDict.TryGetValue(type, out eventData);

        if (eventData == null)
        {
            return;
        }
        // Actions run in the dictionary's enumeration order, not in script order.
        var enumerator = eventData.Actions.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var action = enumerator.Current.Value;
            action.Process(Player);
        }
    }
}
