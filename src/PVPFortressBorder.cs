/*
 * Manages a fortress zone border as two meshes under the main map's Fortress object. The static
 * mesh is created on first build and rebuilt from each new border data. The dynamic mesh exists
 * only while the player's alliance owns the zone. UpdateZoneBorderColor colours both green for the
 * player's own alliance and red otherwise, and Dispose drops the data and destroys both meshes.
 */
using UnityEngine;

public class PVPFortressBorder
{
    ZoneBorderMesh m_StaticBorderMesh = null;
    ZoneBorderMesh m_DynamicBorderMesh = null;

    DB.ZoneBorderData m_ZoneBorderData = null;
    public DB.ZoneBorderData ZoneBorderData
    {
        get { return m_ZoneBorderData; }
    }

    public void Dispose()
    {
        m_ZoneBorderData = null;
        DestroyStaticZoneBorderMesh();
        DestroyDynamicZoneBorderMesh();
    }

    void DestroyStaticZoneBorderMesh()
    {
        // Unity's bool conversion is also false for destroyed objects, so a mesh already destroyed
        // elsewhere is skipped.
        if (m_StaticBorderMesh)
        {
            GameObject.Destroy(m_StaticBorderMesh.gameObject);
            m_StaticBorderMesh = null;
        }
    }

    void DestroyDynamicZoneBorderMesh()
    {
        if (m_DynamicBorderMesh)
        {
            GameObject.Destroy(m_DynamicBorderMesh.gameObject);
            m_DynamicBorderMesh = null;
        }
    }

    public void BuildZoneBorderMesh(DB.ZoneBorderData borderData)
    {
        m_ZoneBorderData = borderData;
        // The static mesh object is created once and reused; only its geometry is rebuilt.
        InitStaticMeshOnce();
        m_StaticBorderMesh.BuildMesh(m_ZoneBorderData);
        UpdateZoneBorderColor();
    }

    void InitStaticMeshOnce()
    {
        if (!m_StaticBorderMesh)
        {
            GameObject prefab = AssetManager.Instance.HandyLoad("Prefab/Kingdom/FORTRESS_BORDER", null) as GameObject;
            GameObject border = Utils.DuplicateGOB(prefab, PVPSystem.inst.Map.Fortress);
            border.transform.localPosition = UnityEngine.Vector3.zero;
            border.transform.localScale = UnityEngine.Vector3.one;
            m_StaticBorderMesh = border.GetComponent<ZoneBorderMesh>();
        }
    }

    public void UpdateZoneBorderColor()
    {
        var color = UnityEngine.Color.white;

        var allianceId = PlayerData.inst.allianceId;
        // Alliance ID 0 means no alliance; only the matching branch reads the stored border data,
        // so BuildZoneBorderMesh must have run before a call made while the player is in an
        // alliance.
        if (allianceId == 0)
        {
            DestroyDynamicZoneBorderMesh();
            color = UnityEngine.Color.red;
        }
        else if (allianceId == m_ZoneBorderData.AllianceID)
        {
            // The dynamic mesh is created on the first match and rebuilt on each call, and is
            // destroyed as soon as the alliance no longer matches.
            BuildDynamicMesh(m_ZoneBorderData);
            color = UnityEngine.Color.green;
        }
        else
        {
            DestroyDynamicZoneBorderMesh();
            color = UnityEngine.Color.red;
        }

        if (m_StaticBorderMesh)
        {
            m_StaticBorderMesh.SetColor(color);
        }

        if (m_DynamicBorderMesh)
        {
            m_DynamicBorderMesh.SetColor(color);
        }
    }

    void BuildDynamicMesh(DB.ZoneBorderData zoneBorderData)
    {
        if (!m_DynamicBorderMesh)
        {
            GameObject prefab = AssetManager.Instance.HandyLoad("Prefab/Kingdom/FORTRESS_BORDER_DYNAMIC", null) as GameObject;
            GameObject border = Utils.DuplicateGOB(prefab, PVPSystem.inst.Map.Fortress);
            border.transform.localPosition = UnityEngine.Vector3.zero;
            border.transform.localScale = UnityEngine.Vector3.one;
            m_DynamicBorderMesh = border.GetComponent<ZoneBorderMesh>();
        }
        m_DynamicBorderMesh.BuildMesh(m_ZoneBorderData);
    }
}
