/*
 * Shows an alliance emblem as flag, shield and pattern sprites chosen by index from fixed name
 * tables, plus a particle effect named after the pattern sprite. A symbol code packs the three
 * indices one byte each; GetSymbol builds it and the Get methods read it back. The effect is
 * reloaded only when the pattern changes, and its scale shrinks on screens narrower than the
 * design ratio.
 */
using UnityEngine;

public class PVPAllianceSymbol : MonoBehaviour
{
    const float DEFAULT_DESIGN_RATIO = 1.7777778f;

    [SerializeField]
    private UISpriteMesh m_Flag;
    [SerializeField]
    private UISpriteMesh m_Shield;
    [SerializeField]
    private UISpriteMesh m_Pattern;
    [SerializeField]
    private float m_ParticleScale = 0.4f;
    [SerializeField]
    private float m_ParticleRootScale = 0.4f;
    public int SortingOrder = 0;
    public string SortingLayerName = "Default";

    public static string[] FLAG_SPRITES = new[]
    {
        "icon_alliance_flag_01",
        "icon_alliance_flag_02",
        "icon_alliance_flag_03",
        "icon_alliance_flag_04",
        "icon_alliance_flag_05",
        "icon_alliance_flag_06",
        "icon_alliance_flag_07",
        "icon_alliance_flag_08",
        "icon_alliance_flag_09",
        "icon_alliance_flag_10"
    };

    public static string[] SHIELD_SPRITES = new[]
    {
        "icon_alliance_shield_01",
        "icon_alliance_shield_02",
        "icon_alliance_shield_03",
        "icon_alliance_shield_04",
        "icon_alliance_shield_05",
        "icon_alliance_shield_06",
        "icon_alliance_shield_07",
        "icon_alliance_shield_08",
        "icon_alliance_shield_09",
        "icon_alliance_shield_10"
    };

    public static string[] PATTERN_SPRITES = new[]
    {
        "icon_alliance_pattern_01",
        "icon_alliance_pattern_02",
        "icon_alliance_pattern_03",
        "icon_alliance_pattern_04",
        "icon_alliance_pattern_05",
        "icon_alliance_pattern_06",
        "icon_alliance_pattern_07",
        "icon_alliance_pattern_08",
        "icon_alliance_pattern_09",
        "icon_alliance_pattern_10"
    };

    GameObject m_VFX = null;
    string m_VfxName = null;

    float AdjustResolution()
    {
        // A 1024 x 768 screen has ratio about 1.333, giving 1.333 / 1.778 = 0.75; any screen at
        // least as wide as the design ratio gets 1, so effects are never scaled up.
        float ratioOfDevice = Screen.width * 1f / Screen.height;
        float AdjustRatio = ratioOfDevice / DEFAULT_DESIGN_RATIO;
        if (ratioOfDevice >= DEFAULT_DESIGN_RATIO)
        {
            AdjustRatio = 1;
        }
        return AdjustRatio;
    }

    public void SetSymbols(int flag, int shield, int pattern)
    {
        // An index past the end of a table falls back to entry 0 for flags, 1 for shields and 2
        // for patterns.
        m_Flag.spriteName = (flag < FLAG_SPRITES.Length) ? FLAG_SPRITES[flag] : FLAG_SPRITES[0];
        m_Shield.spriteName = (shield < SHIELD_SPRITES.Length) ? SHIELD_SPRITES[shield] : SHIELD_SPRITES[1];
        m_Pattern.spriteName = (pattern < PATTERN_SPRITES.Length) ? PATTERN_SPRITES[pattern] : PATTERN_SPRITES[2];

        // The effect path follows the chosen pattern sprite, so pattern index 3 loads
        // "Prefab/VFX/fx_icon_alliance_pattern_04".
        var vfxPath = string.Format("Prefab/VFX/fx_{0}", m_Pattern.spriteName);
        if (m_VfxName != vfxPath)
        {
            // The name is stored before loading, so an effect that fails to load is not retried
            // until the pattern changes.
            m_VfxName = vfxPath;
            if (m_VFX != null)
            {
                Destroy(m_VFX);
                m_VFX = null;
            }

            var vfx = AssetManager.Instance.Load(vfxPath, null) as GameObject;
            if (vfx)
            {
                m_VFX = GameObject.Instantiate(vfx);

                var sortingOrderModifier = m_VFX.AddComponent<ParticleSortingOrderModifier>();
                sortingOrderModifier.SortingLayerName = SortingLayerName;
                sortingOrderModifier.SortingOrder = SortingOrder;

                var resolution = AdjustResolution();
                m_VFX.transform.parent = gameObject.transform;
                m_VFX.transform.localPosition = Vector3.zero;
                m_VFX.transform.localRotation = Quaternion.identity;
                // With ratio 0.75 and the default root scale 0.4, the effect root gets scale 0.3
                // on every axis.
                m_VFX.transform.localScale = new Vector3(resolution * m_ParticleRootScale, resolution * m_ParticleRootScale, resolution * m_ParticleRootScale);
                NGUITools.SetLayer(m_VFX, gameObject.layer);

                var ps = m_VFX.GetComponent<ParticleScaler>();
                ps.particleScale = resolution * m_ParticleScale;
                ps.alsoScaleGameobject = false;
            }
        }
    }

    public void SetSymbols(int symbolCode)
    {
        int flag = GetFlag(symbolCode);
        int shield = GetShield(symbolCode);
        int pattern = GetPattern(symbolCode);

        SetSymbols(flag, shield, pattern);
    }

    public static int GetFlag(int symbol)
    {
        return symbol & 0xFF;
    }

    public static int GetShield(int symbol)
    {
        return (symbol >> 8) & 0xFF;
    }

    public static int GetPattern(int symbol)
    {
        return (symbol >> 16) & 0xFF;
    }

    public static int GetSymbol(int flag, int shield, int pattern)
    {
        // Each index keeps only its low 8 bits: flag 2, shield 5 and pattern 9 give 2 | 5 << 8 | 9
        // << 16 = 591106, and GetFlag, GetShield and GetPattern return 2, 5 and 9 from it.
        int symbol = 0;
        symbol |= flag & 0xFF;
        symbol |= ((shield & 0xFF) << 8);
        symbol |= ((pattern & 0xFF) << 16);
        return symbol;
    }
}
