/*
 * Plain holder for four string fields, stored as a war report's dragon_attr.
 */
#region

using UnityEngine;
using UnityEngine.Internal;

#endregion

public class DragonXP
{
    public string lord_exp;
    public string dragon_exp;
    public string dark;
    public string light;
}
