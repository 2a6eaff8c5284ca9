/// <summary>
/// Wraps one Vector3 in a class instance; CRSpline keeps its points as these in an ArrayList and
/// reads them back through field d.
/// </summary>
public class V3 {
    public UnityEngine.Vector3 d;
    public V3(UnityEngine.Vector3 v){
        d = v;
    }
}
