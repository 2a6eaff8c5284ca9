/*
 * Result of GuardSkillParser: the skill's Take string and one event entry per table stage, in
 * script order.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuardSkill
{
    public string Take = string.Empty;
    public List<GuardEventData> EventDataList = new List<GuardEventData>();
}
