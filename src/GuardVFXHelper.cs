/*
 * Helpers for scripted effects: reading a three-number vector from a parsed list, finding a child
 * object by a slash-separated path of names, and spawning a SimpleVfx attached to a transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GuardVFXHelper
{
    public static Vector3 ParseVector3(object orgData)
    {
        Vector3 pos = Vector3.zero;
        ArrayList datas = orgData as ArrayList;

        // Each entry is parsed from its text, and one that fails leaves its component at 0, so
        // ["1", "x", "3"] gives (1, 0, 3).
        float.TryParse(datas[0].ToString(), out pos.x);
        float.TryParse(datas[1].ToString(), out pos.y);
        float.TryParse(datas[2].ToString(), out pos.z);
        return pos;
    }

    public static GameObject GetAttachPoint(GameObject go, string xpath)
    {
        if (string.IsNullOrEmpty(xpath))
        {
            return go;
        }
        // Each segment names a direct child one level deeper, e.g. "Body/Hand" finds the child
        // "Body" of go and then its child "Hand".
        string[] paths = xpath.Split(new char[] { '/' });
        Queue<string> queue = new Queue<string>();
        for (int i = 0; i < paths.Length; ++i)
        {
            queue.Enqueue(paths[i]);
        }
        return GetAttachPoint(go, queue);
    }

    static GameObject GetAttachPoint(GameObject go, Queue<string> queue)
    {
        if (queue.Count == 0)
        {
            return go;
        }
        // One queue is shared down the recursion, and each level takes one name. The first child
        // whose name matches exactly is followed, and a name with no match makes the whole path
        // give null.
        string childName = queue.Dequeue();
        Transform trans = go.transform;
        int nChildCount = trans.childCount;
        for (int i = 0; i < nChildCount; ++i)
        {
            Transform tr = trans.GetChild(i);
            if (tr.gameObject.name.Equals(childName))
            {
                return GetAttachPoint(tr.gameObject, queue);
            }
        }
        return null;
    }

    public static void PlayVFX(string URI, Vector3 position, Vector3 rotation, Vector3 scale, Transform transform)
    {
        SimpleVfx vfx = VfxManager.Instance.Create(URI) as SimpleVfx;
        if (vfx)
        {
            vfx.offset = position;
            vfx.rotation = rotation;
            vfx.scale = scale;
            vfx.Play(transform);
            // The offset, rotation and scale set on the fields above are passed again to Attach
            // after Play.
            vfx.Attach(transform, position, rotation, scale);
        }
        else
        {
            D.warn("[GuardVFXHelper]PlayVFX: a SimpleVfx should be attached. uri = {0}", URI);
        }
    }
}
