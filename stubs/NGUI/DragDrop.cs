// Stand-in for the NGUI widget library: UIDragDropItem, the base of draggable items, and
// UIDragDropContainer, what a dropped item is put in. Nothing is dragged by a real touch:
// StartDragging() picks the item up (or a copy of it, with cloneOnDrag) and StopDragging(surface)
// drops it on the surface object, calling the virtual OnDragDropStart/OnDragDropRelease that
// subclasses override.
using UnityEngine;

/// <summary>
/// Marks the object that an item dropped on it, or on a surface inside it, becomes a child of.
/// </summary>
public class UIDragDropContainer : MonoBehaviour
{
}

public class UIDragDropItem : MonoBehaviour
{
    /// <summary>
    /// Drag a copy made beside the item instead of the item itself.
    /// </summary>
    public bool cloneOnDrag;

    /// <summary>
    /// The mouse button 0 touch while dragging; its dragged object is the item being dragged.
    /// </summary>
    protected UICamera.MouseOrTouch mTouch;

    bool mDragging;
    Transform mStartParent;
    Vector3 mStartPosition;

    /// <summary>
    /// Picks the item up: the copy (cloneOnDrag) or the item becomes mTouch.dragged and gets
    /// OnDragDropStart.
    /// </summary>
    public void StartDragging()
    {
        if (mDragging)
        {
            return;
        }
        mTouch = UICamera.GetMouse(0);
        UIDragDropItem item = this;
        if (cloneOnDrag)
        {
            GameObject clone = NGUITools.AddChild(transform.parent == null ? null : transform.parent.gameObject, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            item = clone.GetComponent<UIDragDropItem>();
        }
        item.mTouch = mTouch;
        mTouch.dragged = item.gameObject;
        item.mDragging = true;
        item.OnDragDropStart();
    }

    /// <summary>
    /// Drops the item being dragged (this one, or the copy picked up from it) on the surface
    /// (null: nowhere), through OnDragDropRelease; mTouch.dragged is cleared after.
    /// </summary>
    public void StopDragging(GameObject surface)
    {
        UIDragDropItem item = this;
        if (!mDragging && mTouch != null && mTouch.dragged != null)
        {
            item = mTouch.dragged.GetComponent<UIDragDropItem>();
        }
        if (item == null || !item.mDragging)
        {
            return;
        }
        item.mDragging = false;
        item.OnDragDropRelease(surface);
        item.mTouch.dragged = null;
    }

    /// <summary>
    /// Remembers where the dragged item started.
    /// </summary>
    protected virtual void OnDragDropStart()
    {
        mStartParent = transform.parent;
        mStartPosition = transform.localPosition;
    }

    /// <summary>
    /// A drop on a surface makes the item a child of the surface's container (else of the
    /// surface), at its origin. A drop on nothing puts the
    /// item back where it started, or destroys it when it is a copy. A grid or table that the item
    /// now sits in is laid out again.
    /// </summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (surface != null)
        {
            UIDragDropContainer container = surface.GetComponentInParent<UIDragDropContainer>();
            transform.SetParent(container == null ? surface.transform : container.transform, false);
            transform.localPosition = Vector3.zero;
        }
        else if (cloneOnDrag)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            transform.SetParent(mStartParent, false);
            transform.localPosition = mStartPosition;
        }
        Transform parent = transform.parent;
        if (parent == null)
        {
            return;
        }
        UIGrid grid = parent.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
        UITable table = parent.GetComponent<UITable>();
        if (table != null)
        {
            table.Reposition();
        }
    }
}
