/*
 * Ties one event type to the actions it fires, keyed by action name so each name appears once.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuardEventData
{
    public GuardEventType EventType;
    public Dictionary<string, GuardAction> Actions = new Dictionary<string, GuardAction>();
}
