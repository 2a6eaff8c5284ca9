/*
 * Applies a sorting layer and order to one target Renderer, in edit mode too. Each setter raises a
 * change flag only when its value actually changes, and Update writes both values once per change
 * while a target is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingOrderModifier : MonoBehaviour
{
    [SerializeField][HideInInspector]
    Renderer m_Target;

    [HideInInspector][SerializeField]
    int m_SortingOrder = 0;

    [SerializeField][HideInInspector]
    string m_SortingLayer = "Default";

    /// <summary>
    /// Starts true so the serialized values reach the target on the first Update that has one;
    /// while the target is null the flag is kept until a target is assigned.
    /// </summary>
    bool m_Changed = true;

    public Renderer target
    {
        get
        {
            return m_Target;
        }
        set
        {
            if (m_Target != value)
            {
                m_Target = value;
                m_Changed = true;
            }
        }
    }

    public string sortingLayer
    {
        get
        {
            return m_SortingLayer;
        }
        set
        {
            if (m_SortingLayer != value)
            {
                m_SortingLayer = value;
                m_Changed = true;
            }
        }
    }

    public int sortingOrder
    {
        get
        {
            return m_SortingOrder;
        }
        set
        {
            if (m_SortingOrder != value)
            {
                m_SortingOrder = value;
                m_Changed = true;
            }
        }
    }

    void Update()
    {
        if (m_Target != null && m_Changed)
        {
            m_Target.sortingLayerName = m_SortingLayer;
            m_Target.sortingOrder = m_SortingOrder;
            m_Changed = false;
        }
    }
}
