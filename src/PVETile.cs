/*
 * Tile view that applies tile data and sorting layers to its children lazily. The setters only
 * store a value and raise a flag, and Update applies each pending change once per frame to the
 * renderers and construction controllers cached in Start. Because Unity runs Start before the
 * first Update, the caches are filled before anything queued is applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVETile: MonoBehaviour , IRecycle
{

	public bool IsCenter
	{
		get
		{
			return m_Centered;
		}
	}

	public int xSize
	{
		get
		{
			return m_SizeX;
		}
	}
	public int ySize
	{
		get
		{
			return m_SizeY;
		}
	}

	[SerializeField]
	private bool m_Centered;
	[SerializeField]
	private int m_SizeX = 1;
	[SerializeField]
	private int m_SizeY = 1;

	void Start()
	{
        // The true argument includes inactive children, so objects enabled later still receive
        // sorting and data updates.
        GetComponentsInChildren<SpriteRenderer>(true, m_SpriteRenderers);
        GetComponentsInChildren<IConstructionController>(true, m_Constructions);

	}

    /// <summary>
    /// Monster animation events are collected only when this is called, not in Start.
    /// </summary>
    public void UpdateMonsterAnimEvents()
    {
        m_MonsterAnimEvents.Clear();
        GetComponentsInChildren(true, m_MonsterAnimEvents);
    }

    public List<MonsterAnimEvent> MonsterAnimEvents
    {
        get
        {
            return m_MonsterAnimEvents;
        }
    }

    public ISortingLayerCalculator calculator
    {
        get
        {
            return m_SortingLayerCalculator;
        }
    }

    public virtual void SetSortingLayerID(ISortingLayerCalculator calculator)
    {
        m_SortingLayerCalculator = calculator;
        m_SortingLayerChanged = true;
    }


    public void UpdateUI(TileData tileData)
    {
        m_TileData = tileData;
        m_TileDataChanged = true;
    }

    protected virtual void UpdateSortingLayer()
    {
        // The flag is cleared before applying, so the same layer is pushed at most once per
        // change.
        if (m_SortingLayerChanged)
        {
            m_SortingLayerChanged = false;
            int sortingLayerID = calculator.GetSortingLayerID();

            for (int index = 0, count = m_SpriteRenderers.Count; index < count; ++index)
            {
                m_SpriteRenderers[index].sortingLayerID = sortingLayerID;
            }

            for (int index = 0, count = m_Constructions.Count; index < count; ++index)
            {
                m_Constructions[index].SetSortingLayerID(sortingLayerID);
            }
        }
    }

    private void InternalUpdateUI()
    {
        if (m_TileDataChanged)
        {
            m_TileDataChanged = false;

            // A null tile data clears the flag without touching the constructions.
            if (null != m_TileData)
            {
                for (int index = 0, count = m_Constructions.Count; index < count; ++index)
                {
                    m_Constructions[index].UpdateUI(m_TileData);
                }
            }
        }
    }

    void Update()
    {
        InternalUpdateUI();
        UpdateSortingLayer();
    }

    public virtual void OnInitialize()
    {
    }

    /// <summary>
    /// The tile-data flag is not cleared here, but the null data makes the next InternalUpdateUI do
    /// nothing.
    /// </summary>
    public virtual void OnFinalize()
    {
        m_SortingLayerCalculator = null;
        m_SortingLayerChanged = false;
        m_TileData = null;
    }

    private List<SpriteRenderer> m_SpriteRenderers = new List<SpriteRenderer>();
    private List<IConstructionController> m_Constructions = new List<IConstructionController>();
    private List<MonsterAnimEvent> m_MonsterAnimEvents = new List<MonsterAnimEvent>();

    private ISortingLayerCalculator m_SortingLayerCalculator = null;
    private bool m_SortingLayerChanged = false;
    
    private TileData m_TileData = null;
    private bool m_TileDataChanged = false;
}
