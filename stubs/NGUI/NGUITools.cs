// Stand-in for the NGUI widget library: NGUITools, the helpers that add children, activate
// objects and set layers.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab made a child of the parent, at the parent's origin with no rotation and
    /// unit scale, on the parent's layer. Its active state is the prefab's.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (parent == null)
        {
            return Object.Instantiate(prefab);
        }
        GameObject go = (GameObject)Object.Instantiate(prefab, parent.transform, false);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }
}
