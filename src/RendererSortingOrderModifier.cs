/*
 * Applies the serialized sorting order to each Renderer found under this object at Start, but only
 * on frames where the order differs from the last value applied.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererSortingOrderModifier : MonoBehaviour
{
    [SerializeField]
    int m_SortingOrder = 0;
    Renderer[] m_Renderers;

    /// <summary>
    /// Starting at int.MinValue makes the first Update apply the order.
    /// </summary>
    int m_LastSortingOrder = int.MinValue;

    void Start()
    {
        m_Renderers = GetComponentsInChildren<Renderer>();
    }

    void Update()
    {
        if (m_LastSortingOrder != m_SortingOrder)
        {
            m_LastSortingOrder = m_SortingOrder;
            for (int i = 0, count = m_Renderers.Length; i < count; ++i)
            {
                m_Renderers[i].sortingOrder = m_SortingOrder;
            }
        }
    }

    public int SortingOrder
    {
        get
        {
            return m_SortingOrder;
        }
        set
        {
            m_SortingOrder = value;
        }
    }
}
