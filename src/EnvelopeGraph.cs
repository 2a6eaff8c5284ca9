/*
 * Evaluates a piecewise graph of (x, y) points at a given time and, when a CRSpline is set, feeds
 * the interpolated value into the spline as its parameter and returns the x of the spline point.
 */
using UnityEngine;
using System.Collections;

internal class V2 {
    public float x;
    public float y;
    public V2(float _x,float _y){
        x = _x;
        y = _y;
    }
}


internal class EnvelopeGraph {
    private CRSpline mSpline;
    private ArrayList mItems = new ArrayList();

    public EnvelopeGraph(){
    }

    public void AddItem(Vector2 item) {
        mItems.Add(new V2(item.x, item.y));
    }

    public void SetSpline(CRSpline spline) {
        mSpline = spline;
    }

    /// <summary>
    /// Points must be added in ascending x; the first segment that contains time is used, and a
    /// time outside every segment, or fewer than two points, gives 0.
    /// </summary>
    public float GetValue(float time) {
        for (int i = 0; i < mItems.Count-1; i ++) {
            V2 left = mItems[i] as V2;
            V2 right = mItems[i + 1] as V2;
            if (time >= left.x && time <= right.x) {
                float x = Utils.GraphLerp(left.x, right.x, left.y, right.y, time);
                if (mSpline != null) {
                    x = mSpline.GetInterpolatedSplinePoint(x).x;
                }
                return x;
            }
        }
        return 0;
    }
}
