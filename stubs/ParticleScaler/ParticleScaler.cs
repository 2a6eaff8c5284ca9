// Stand-in for the ParticleScaler asset script: a component that applies a scale to the particle
// effect it sits on, and to the object's transform when alsoScaleGameobject is set.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1f;
    public bool alsoScaleGameobject = true;

    float m_AppliedScale = 1f;

    void Update()
    {
        if (particleScale == m_AppliedScale || particleScale <= 0f)
        {
            return;
        }
        float ratio = particleScale / m_AppliedScale;
        if (alsoScaleGameobject)
        {
            transform.localScale = transform.localScale * ratio;
        }
        m_AppliedScale = particleScale;
    }
}
