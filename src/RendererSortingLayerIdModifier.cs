/*
 * Every frame, applies the serialized sorting layer name to each Renderer found under this object
 * at Start, in edit mode too; renderers added after Start are not covered.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererSortingLayerIdModifier : MonoBehaviour
{
    private Renderer[] m_Renderers;
    [SerializeField]
    private string m_SortingLayerName = "Default";

    void Start()
    {
        m_Renderers = GetComponentsInChildren<Renderer>();
    }

    void Update()
    {
        for(int i = 0, count = m_Renderers.Length; i < count; ++i)
        {
            m_Renderers[i].sortingLayerName = m_SortingLayerName;
        }
    }

    public string SortingLayerName
    {
        get
        {
            return m_SortingLayerName;
        }
        set
        {
            m_SortingLayerName = value;
        }
    }
}
