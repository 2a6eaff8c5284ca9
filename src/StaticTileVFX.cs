/*
 * Tile effect whose only behaviour is forwarding a sorting layer, given by ID and converted to its
 * name, to the particle sorting modifier found at Start; UpdateUI and Reset do nothing.
 */
using UnityEngine;

public class StaticTileVFX : MonoBehaviour, IConstructionController
{
    private ParticleSortingOrderModifier m_Modifier;

    void Start()
    {
        m_Modifier = GetComponent<ParticleSortingOrderModifier>();
    }

    public void UpdateUI(TileData tile)
    {
        
    }

    public void Reset()
    {
        
    }

    public void SetSortingLayerID(int sortingLayerID)
    {
        if (m_Modifier != null)
        {
            m_Modifier.SortingLayerName = SortingLayer.IDToName(sortingLayerID);
        }
    }
}
