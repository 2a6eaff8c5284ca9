using System.Collections;
using UnityEngine;

public class CRSpline {
    private float delta_t;

    public System.Collections.ArrayList vp = new ArrayList();

    public CRSpline(){
        delta_t = 0;
    }

    /// <summary>
    /// Catmull-Rom basis: the curve runs from p2 at t=0 to p3 at t=1, and p1 and p4 only shape the
    /// tangents.
    /// </summary>
    private Vector3 Eq(float t, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        float t2 = t * t;
        float t3 = t2 * t;

        // standard Catmull-Rom spline formula
        float b1 =  .5f * (  -t3 + 2*t2 - t);
        float b2 =  .5f * ( 3*t3 - 5*t2 + 2);
        float b3 =  .5f * (-3*t3 + 4*t2 + t);
        float b4 =  .5f * (   t3 -   t2    );

         return (p1*b1 + p2*b2 + p3*b3 + p4*b4);
    }

    public void AddSplinePoint(Vector3 v){
        vp.Add(new V3(v));
        // The segments between the points share the parameter range 0..1 equally. With 4 points
        // delta_t is 1/3.
        delta_t = 1f / Mathf.Max(vp.Count - 1, 1);
    }

    /// <summary>
    /// t is expected in 0..1. With no points, delta_t is 0 and the division below yields infinity
    /// or NaN before indexing fails.
    /// </summary>
    public  Vector3 GetInterpolatedSplinePoint(float t)
    {
        //find the 2 points to interpolate between
        int p = (int)(t / delta_t);

        // Indexes are clamped to the ends so the first and last segments reuse the end points as
        // their own control points.
        int p0 = p - 1;        //use clamped border control points...
        if( p0 < 0 )
        	p0 = 0;
        else if( p0 >= (vp.Count - 1))
        	p0 = vp.Count - 1;
        
        int p1 = p;
        if( p1 < 0 )
        	p1 = 0;
        else if( p1 >= (vp.Count - 1))
        	p1 = vp.Count - 1;
        
        int p2 = p + 1;
        if( p2 < 0 )
        	p2 = 0;
        else if( p2 >= (vp.Count - 1))
        	p2 = vp.Count - 1;
        
        int p3 = p + 2;
        if( p3 < 0 )
        	p3 = 0;
        else if( p3 >= (vp.Count - 1))
        	p3 = vp.Count - 1;
        
        // Local parameter within the segment. With 4 points, t=0.6 gives lt=(0.6-1/3)*3=0.8.
        float lt = (t - delta_t*p) / delta_t;

        return Eq(lt, (vp[p0] as V3).d ,(vp[p1] as V3).d ,(vp[p2] as V3).d ,(vp[p3] as V3).d );
    }

    public  int GetNumPoints()
    {
        return vp.Count;
    }

    public  Vector3 GetNthPoint(int n)
    {
    	return (vp[n] as V3).d;
    }
}
