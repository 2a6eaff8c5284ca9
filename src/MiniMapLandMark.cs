using UnityEngine;

/// The script is used to mark the landmark on the mini map.
[ExecuteInEditMode]
public class MiniMapLandMark : MonoBehaviour
{
    /// <summary>
    /// Tile coordinates inside the kingdom that this marker stands for.
    /// </summary>
    public int X;
    public int Y;
}
