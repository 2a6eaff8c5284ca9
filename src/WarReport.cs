/*
 * Wraps a war report's content as its single data field.
 */
#region

using UnityEngine;
using UnityEngine.Internal;

#endregion

public class WarReport
{
    public WarReportContent data;
}
