// Stand-in for the NGUI widget library: the layout and scrolling parts. UIGrid and UITable place
// their active children (in child order) when Reposition() is called, or in their next Update
// after repositionNow is set; UIScrollView, the viewport and the drag cameras keep what is set.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Children in cells of cellWidth by cellHeight: the first at the grid's origin, the next to its
/// right (Horizontal) or below it (Vertical), starting a new line after maxPerLine (0: no limit).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = NGUILayout.ActiveChildren(transform);
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int col = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            float z = children[i].localPosition.z;
            children[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, z);
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

/// <summary>
/// Children in rows of `columns` (0: one row), each cell as large as the widgets under the child
/// plus padding on every side; columns as wide as their widest cell, rows as high as their highest.
/// The first cell's top-left corner is at the table's origin; rows go down.
/// </summary>
public class UITable : MonoBehaviour
{
    public int columns = 1;
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = NGUILayout.ActiveChildren(transform);
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        int rows = (children.Count + cols - 1) / cols;
        Rect[] bounds = new Rect[children.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            bounds[i] = NGUILayout.WidgetBounds(children[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].width);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].height);
        }
        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < children.Count; c++)
            {
                int i = r * cols + c;
                float z = children[i].localPosition.z;
                children[i].localPosition = new Vector3(x + padding.x - bounds[i].xMin, y - padding.y - bounds[i].yMax, z);
                x += colWidth[c] + padding.x * 2f;
            }
            y -= rowHeight[r] + padding.y * 2f;
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

static class NGUILayout
{
    internal static List<Transform> ActiveChildren(Transform parent)
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in parent)
        {
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }

    /// <summary>
    /// The rectangle, in the child's own space (y up), that covers the active widgets under it,
    /// each centred on its transform; an empty rectangle at the origin when it has none.
    /// </summary>
    internal static Rect WidgetBounds(Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
        {
            return new Rect(0f, 0f, 0f, 0f);
        }
        float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
        foreach (UIWidget w in widgets)
        {
            Vector3 c = child.InverseTransformPoint(w.transform.position);
            xMin = Mathf.Min(xMin, c.x - w.width / 2f);
            xMax = Mathf.Max(xMax, c.x + w.width / 2f);
            yMin = Mathf.Min(yMin, c.y - w.height / 2f);
            yMax = Mathf.Max(yMax, c.y + w.height / 2f);
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }
}

/// <summary>
/// A scroll view. Nothing drags it here; ResetPosition puts its content back where it started.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    bool mStarted;
    Vector3 mStartPosition;

    void Awake()
    {
        Remember();
    }

    void Remember()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartPosition = transform.localPosition;
        }
    }

    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStartPosition;
    }
}

/// <summary>
/// Shows what sourceCamera sees in a part of the screen.
/// </summary>
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
}

/// <summary>
/// A camera moved by dragging; callers only place and show it.
/// </summary>
public class UIDraggableCamera : MonoBehaviour
{
}

/// <summary>
/// Lets drags on its object move a UIDraggableCamera while enabled.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
}
