/*
 * Manages the on-map visuals of one PVP tile: a tile asset, an optional banner and an optional
 * indicator, each spawned asynchronously by prefab name or tileset ID, plus looping effects
 * tracked by handle. Show issues spawn requests for whatever is missing and reapplies sorting.
 * Each load callback clears its pending request, places the object at the tile position and
 * refreshes its UI and sorting; the tile-asset callback also starts kingdom border and city state
 * effects. Hide destroys spawned objects, cancels pending requests, stops effects and resets
 * cached state, so a later Show rebuilds everything. Sorting uses an index derived from the tile's
 * height within the viewport, mapped to a fixed table of sorting layers.
 */
using System;
using UnityEngine;

public class PVPTile : ISortingLayerCalculator
{
    /// <summary>
    /// Each value up to PEACE_SHIELD is an index into m_VFXHandles and m_VFXPaths, so their order
    /// must match the order of paths built in the static constructor.
    /// </summary>
    private enum VisualEffect
    {
        SMOKE,
        FIRE,

        BORDER_HORIZIONAL,
        BORDER_VERTICAL,
        PEACE_SHIELD,

        COUNT
    }

    private const string SMOKE_EFFECT = "Prefab/VFX/fx_smoke";
    private const string FIRE_EFFECT = "Prefab/VFX/fx_shibai_fire";
    private const string BORDER_HORIZIONAL_EFFECT = "Prefab/VFX/fx_border_fire_horizional";
    private const string BORDER_VERTICAL_EFFECT = "Prefab/VFX/fx_border_fire_vertical";
    private const string PEACE_SHIELD_EFFECT = "Prefab/VFX/fx_shield";

    /// <summary>
    /// Index 0 is the Default layer, and index k above it names Layer(k-1). A computed sorting
    /// index selects an entry, and indexes outside the table fall back to index 0.
    /// </summary>
    private static string[] SORTING_LAYER_NAMES = new string[]
    {
        "Default",
        "Layer0",
        "Layer1",
        "Layer2",
        "Layer3",
        "Layer4",
        "Layer5",
        "Layer6",
        "Layer7",
        "Layer8",
        "Layer9",
        "Layer10",
        "Layer11",
        "Layer12",
        "Layer13",
        "Layer14",
        "Layer15",
        "Layer16",
        "Layer17",
        "Layer18",
        "Layer19",
        "Layer20",
        "Layer21",
        "Layer22",
        "Layer23",
        "Layer24",
        "Layer25",
        "Layer26",
        "Layer27",
        "Layer28",
        "Layer29",
        "Layer30",
        "Layer31"
    };

    /// <summary>
    /// Parallel to SORTING_LAYER_NAMES and filled once in the static constructor, so a lookup by
    /// index needs no name-to-ID conversion.
    /// </summary>
    private static int[] SORTING_LAYER_IDS;
    private static int SORTING_LAYER_COUNT;

    static PVPTile()
    {
        // Paths are listed in VisualEffect order, so m_VFXPaths[(int)slot] is the prefab for that
        // slot.
        m_VFXPaths = new string[] { SMOKE_EFFECT, FIRE_EFFECT, BORDER_HORIZIONAL_EFFECT, BORDER_VERTICAL_EFFECT, PEACE_SHIELD_EFFECT };
        SORTING_LAYER_COUNT = SORTING_LAYER_NAMES.Length;
        SORTING_LAYER_IDS = new int[SORTING_LAYER_COUNT];
        for (int i = 0; i < SORTING_LAYER_COUNT; ++i)
        {
            SORTING_LAYER_IDS[i] = UnityEngine.SortingLayer.NameToID(SORTING_LAYER_NAMES[i]);
        }
    }

    private TileData m_TileData;
    /// <summary>
    /// Null until the async tile-asset spawn completes. Most update methods skip their work while
    /// it is null.
    /// </summary>
    private PVETile m_TileAsset;
    private SpriteBanner m_Banner;
    private SpriteIndicator m_Indicator;

    //For on-demand generation
    private PrefabSpawnRequest m_TileAssetRequest;
    /// <summary>
    /// A non-null request means a spawn is pending. GenerateOnDemand checks it together with the
    /// loaded object, so repeated Show calls do not start duplicate spawns, and Hide cancels it.
    /// </summary>
    private PrefabSpawnRequest m_BannerRequest;
    private PrefabSpawnRequest m_IndicatorRequest;

    /// <summary>
    /// One handle per VisualEffect slot. A value of -1 means nothing is playing in that slot, which
    /// PlayEffect, StopCurrentEffect and the border checks rely on.
    /// </summary>
    private long[] m_VFXHandles = new long[] { -1, -1, -1, -1, -1 };

    /// <summary>
    /// Index into the sorting-layer tables. It is recomputed from the tile's viewport position once
    /// the tile asset exists, and Hide resets it to 0.
    /// </summary>
    private int m_SortingLayerIndex;

    //For cache only to improve performance
    private DB.CityData.State m_CurrentState;
    /// <summary>
    /// Together with m_CurrentState, records what the city's effects were last built from, so
    /// UpdateVFX recreates effects only when either value changes.
    /// </summary>
    private long m_PeaceShieldJobId;

    private static string[] m_VFXPaths;

    #region Class property

    public PVETile TileAsset
    {
        get
        {
            return m_TileAsset;
        }
    }

    public void Show()
    {
        // Spawns missing pieces first. Pieces that are still loading are skipped by the sorting
        // updates below and get their sorting in their own load callbacks.
        GenerateOnDemand();
        // Recomputed here because the tile's position relative to the viewport may have changed
        // since it was last shown.
        UpdateSortingLayerIndex();
        UpdateSortingLayerAsset();
        UpdateSortingLayerBanner();
        UpdateSortingLayerIndicator();
        UpdateSortingLayerVFX();
    }

    public TileData TileData
    {
        get { return m_TileData; }
    }

    #endregion

    public PVPTile(TileData tileData)
    {
        this.m_TileData = tileData;
    }

    public void Hide()
    {
        if (m_Banner != null)
        {
            PrefabManager.Instance.Destroy(m_Banner.gameObject, true);
            m_Banner = null;
        }

        if (m_Indicator != null)
        {
            PrefabManager.Instance.Destroy(m_Indicator.gameObject, true);
            m_Indicator = null;
        }

        if (m_TileAsset != null)
        {
            PrefabManager.Instance.Destroy(m_TileAsset.gameObject, true);
            m_TileAsset = null;
        }

        // Setting cancel and dropping the reference lets GenerateOnDemand issue a fresh request on
        // the next Show.
        if( m_BannerRequest != null )
        {
            m_BannerRequest.cancel = true;
            m_BannerRequest = null;
        }

        if( m_IndicatorRequest != null )
        {
            m_IndicatorRequest.cancel = true;
            m_IndicatorRequest = null;
        }

        if( m_TileAssetRequest != null )
        {
            m_TileAssetRequest.cancel = true;
            m_TileAssetRequest = null;
        }

        // Every slot is stopped, borders included. GenerageKingdomBorderVisualEffects only plays a
        // border whose handle is -1, so this lets it recreate borders after the next load.
        StopCurrentEffect(VisualEffect.SMOKE);
        StopCurrentEffect(VisualEffect.FIRE);
        StopCurrentEffect(VisualEffect.BORDER_HORIZIONAL);
        StopCurrentEffect(VisualEffect.BORDER_VERTICAL);
        StopCurrentEffect(VisualEffect.PEACE_SHIELD);

        //Reset some values
        m_SortingLayerIndex = 0;

        //Reset cache
        m_CurrentState = DB.CityData.State.normal;
        // The cache is reset to normal with no shield. After the next load, UpdateVFX therefore
        // replays effects only for a city that is on fire, smoking or shielded, which matches the
        // effects having just been stopped.
        m_PeaceShieldJobId = 0L;
    }

    public void TriggerEvent(PVPEventType eventType)
    {
        // Only the first entry of MonsterAnimEvents receives the event. With no asset loaded or no
        // entries, nothing happens.
        if (m_TileAsset != null)
        {
            var events = m_TileAsset.MonsterAnimEvents;
            if(events.Count > 0)
            {
                events[0].TriggerEvent(eventType);
            }
        }
    }

    /// <summary>
    /// Update Banner, Indicator and Tile Asset UI
    /// </summary>
    public void UpdateUI()
    {
        UpdateBannerUI();
        UpdateIndicatorUI();
        UpdateTileAssetUI();
    }

    protected void UpdateSpellAbleUI()
    {
        if (m_TileAsset != null)
        {
            var twinkler = m_TileAsset.GetComponent<Twinkler>();
            // The first pass removes a twinkler that does not match the wanted state: any twinkler
            // for SpellAbleNone, a non-DARK one for SpellAbleFalse, and a non-LOOP one for
            // SpellAbleTrue. A matching twinkler is kept, so its animation continues
            // uninterrupted.
            switch (m_TileData.CurrentSpellAbleState)
            {
                case TileData.SpellAbleState.SpellAbleNone:
                    //Remove twinkler
                    if (twinkler)
                    {
                        // DestroyImmediate makes the local twinkler test as false in the second
                        // switch. A deferred Destroy would leave it alive until the end of the
                        // frame, and no replacement would be added.
                        UnityEngine.Object.DestroyImmediate(twinkler);
                    }
                    break;
                case TileData.SpellAbleState.SpellAbleFalse:
                    if (twinkler && twinkler.CurrentMode != Twinkler.Mode.DARK)
                    {
                        UnityEngine.Object.DestroyImmediate(twinkler);
                    }
                    break;
                case TileData.SpellAbleState.SpellAbleTrue:
                    if (twinkler && twinkler.CurrentMode != Twinkler.Mode.LOOP)
                    {
                        UnityEngine.Object.DestroyImmediate(twinkler);
                    }
                    break;
            }

            // The second pass adds a twinkler in the wanted mode only where none survived the
            // first pass.
            switch (m_TileData.CurrentSpellAbleState)
            {
                case TileData.SpellAbleState.SpellAbleNone:
                    //Do nothing
                    break;
                case TileData.SpellAbleState.SpellAbleFalse:
                    if (!twinkler)
                    {
                        twinkler = m_TileAsset.gameObject.AddComponent<Twinkler>();
                        twinkler.Twinkle(Twinkler.Mode.DARK);
                    }
                    break;
                case TileData.SpellAbleState.SpellAbleTrue:
                    if (!twinkler)
                    {
                        twinkler = m_TileAsset.gameObject.AddComponent<Twinkler>();
                        twinkler.Twinkle(Twinkler.Mode.LOOP);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Update VFX
    /// </summary>
    public void UpdateVFX()
    {
        // Only city tiles with a loaded asset carry state effects. The city record is looked up by
        // CityID on each call.
        if (m_TileAsset != null && m_TileData != null && m_TileData.TileType == TileType.City)
        {
            DB.CityData city = DB.DBManager.inst.DB_City.Get(m_TileData.CityID);
            if(city != null)
            {
                // Comparing against the cached state and shield job id avoids restarting effects
                // on every refresh.
                bool isEffectNeedUpdate = city.state != m_CurrentState || m_PeaceShieldJobId != city.peaceShieldJobId;
                if (isEffectNeedUpdate)
                {
                    m_CurrentState = city.state;
                    m_PeaceShieldJobId = city.peaceShieldJobId;

                    // Border slots are left alone; only the three state effects are rebuilt.
                    StopCurrentEffect(VisualEffect.PEACE_SHIELD);
                    StopCurrentEffect(VisualEffect.SMOKE);
                    StopCurrentEffect(VisualEffect.FIRE);

                    // Shield takes priority over fire, and fire over smoke, so at most one state
                    // effect plays. For example, a city with a nonzero peaceShieldJobId that is
                    // also on fire shows only the shield.
                    if (city.peaceShieldJobId != 0)
                    {
                        PlayEffect(VisualEffect.PEACE_SHIELD, m_TileAsset.transform);
                    }
                    else if (city.state == DB.CityData.State.onfire)
                    {
                        PlayEffect(VisualEffect.FIRE, m_TileAsset.transform);
                    }
                    else if (city.state == DB.CityData.State.smoke)
                    {
                        PlayEffect(VisualEffect.SMOKE, m_TileAsset.transform);
                    }
                }

                // Runs even without a state change, so effects follow the current sorting index.
                UpdateSortingLayerVFX();
            }
        }
    }

    private void GenerateOnDemand()
    {
        if (m_TileData == null)
            return;

        // Both the object and its pending request must be null. GenerateTileAsset can return null,
        // in which case the next Show tries again.
        if (m_TileAsset == null && m_TileAssetRequest == null)
        {
            m_TileAssetRequest = GenerateTileAsset(m_TileData, OnTileAssetLoaded);
        }

        // The banner and the indicator are both parented to the map's Bannar transform. Each is
        // requested only for tiles that its CanHave check accepts.
        if (m_Banner == null && m_BannerRequest == null && SpriteBanner.CanHaveBanner(m_TileData.TileType) )
        {
            m_BannerRequest = GenerateTileAssetByName(GetBannerSpriteName(m_TileData.TileType), PVPSystem.inst.Map.Bannar, OnBannerLoaded);
        }

        if (m_Indicator == null && m_IndicatorRequest == null && ResSpriteIndicator.CanHaveIndicator(m_TileData) )
        {
            m_IndicatorRequest = GenerateTileAssetByName("PVPSpriteIndicator", PVPSystem.inst.Map.Bannar, OnIndicatorLoaded);
        }
    }

    private void OnBannerLoaded( GameObject go, object userData )
    {
        // Cleared before the null check, so a failed spawn leaves no pending request and the next
        // Show retries.
        m_BannerRequest = null;
        if (go)
        {
            go.transform.localPosition = m_TileData.Position;
            go.transform.localScale = Vector3.one;
            m_Banner = go.GetComponent<SpriteBanner>();
            // Applies the current tile data and sorting layer now, since Show may have run before
            // the banner existed.
            UpdateBannerUI();
            UpdateSortingLayerBanner();
        }
    }

    private void UpdateBannerUI()
    {
        if (m_Banner != null)
        {
            m_Banner.UpdateUI(m_TileData);
        }
    }

    private void OnIndicatorLoaded(GameObject go, object userData)
    {
        // Cleared first for the same reason as in OnBannerLoaded: a failed spawn must not block a
        // retry.
        m_IndicatorRequest = null;
        if (go)
        {
            go.transform.localPosition = m_TileData.Position;
            go.transform.localScale = Vector3.one;
            m_Indicator = go.GetComponent<SpriteIndicator>();
            UpdateIndicatorUI();
            UpdateSortingLayerIndicator();
        }
    }

    private void UpdateIndicatorUI()
    {
        if (m_Indicator != null)
        {
            m_Indicator.UpdateUI(m_TileData);
        }
    }

    private void OnTileAssetLoaded(GameObject go, object userData)
    {
        m_TileAssetRequest = null;
        if (go)
        {
            go.transform.localPosition = m_TileData.Position;
            go.transform.localScale = Vector3.one;
            m_TileAsset = go.GetComponent<PVETile>();

            // userData is whatever GenerateTileAsset passed to the spawn: encounter config,
            // festival visit info or world boss DB data. Each one selects the monster model type,
            // and for a boss the type comes from its config entry.
            var worldMonster = userData as WorldEncounterData;
            if (worldMonster != null)
            {
                // Takes the first PVEMonsterTile in the spawned prefab, searching inactive
                // children as well.
                var pveTile = go.GetComponentsInChildren<PVEMonsterTile>(true)[0];
                pveTile.CreateModel(worldMonster.type);
            }
            var eventVisuallMonster = userData as FestivalVisitInfo;
            if(eventVisuallMonster != null)
            {
                var pveTile = go.GetComponentsInChildren<PVEMonsterTile>(true)[0];
                pveTile.CreateModel(eventVisuallMonster.type);
            }
            var worldBossData = userData as DB.WorldBossData;
            if (worldBossData != null)
            {
                WorldBossStaticInfo info = ConfigManager.inst.DB_WorldBoss.GetData(worldBossData.configId);
                if (info != null)
                {
                    var pveTile = go.GetComponentsInChildren<PVEMonsterTile>(true)[0];
                    pveTile.CreateModel(info.Type);
                }
            }

            // Borders come first because they use m_TileAsset as their parent. The sorting index
            // can only be computed now, since it uses the asset's ySize. For city tiles, UpdateVFX
            // then reapplies sorting to all effects.
            GenerageKingdomBorderVisualEffects();
            UpdateSortingLayerIndex();
            UpdateSortingLayerAsset();
            UpdateVFX();
            UpdateTileAssetUI();
        }
    }

    private void UpdateTileAssetUI()
    {
        if (m_TileAsset != null)
        {
            m_TileAsset.UpdateUI(m_TileData);
        }

        // Runs even when the asset is null, because UpdateSpellAbleUI does its own null check.
        UpdateSpellAbleUI();
    }

    private void GenerageKingdomBorderVisualEffects()
    {
        WorldCoordinate worldLocation = m_TileData.WorldLocation;

        // Only adds a border whose slot is empty, so repeated calls do not stack effects.
        if (m_VFXHandles[(int)VisualEffect.BORDER_HORIZIONAL] == -1)
        {
            // A Location Y of zero plays the horizontal border at the tile's own position.
            // Otherwise the border is drawn only when the tile one step down in world Y belongs to
            // an inactive kingdom, shifted by (-150, -75) in local units.
            if (m_TileData.Location.Y == 0)
            {
                PlayEffect(VisualEffect.BORDER_HORIZIONAL, m_TileAsset.transform);
            }
            else if (ShouldDrawBottomBorder(worldLocation))
            {
                PlayEffect(VisualEffect.BORDER_HORIZIONAL, m_TileAsset.transform);
                IVfx vfx = GetVfx(VisualEffect.BORDER_HORIZIONAL);
                if( vfx != null )
                {
                    var trans = vfx.gameObject.transform.localPosition;
                    trans.x = trans.x - 150f;
                    trans.y = trans.y - 75f;
                    vfx.gameObject.transform.localPosition = trans;
                }
            }
        }

        if (m_VFXHandles[(int)VisualEffect.BORDER_VERTICAL] == -1)
        {
            // A Location X of zero plays the vertical border in place. Otherwise the border is
            // drawn only when the tile one step right in world X belongs to an inactive kingdom,
            // shifted by (+150, +75).
            if (m_TileData.Location.X == 0)
            {
                PlayEffect(VisualEffect.BORDER_VERTICAL, m_TileAsset.transform);
            }
            else if (ShouldDrawRightBorder(worldLocation))
            {
                PlayEffect(VisualEffect.BORDER_VERTICAL, m_TileAsset.transform);
                IVfx vfx = GetVfx(VisualEffect.BORDER_VERTICAL);
                if(vfx != null)
                {
                    var trans = vfx.gameObject.transform.localPosition;
                    trans.x = trans.x + 150f;
                    trans.y = trans.y + 75f;
                    vfx.gameObject.transform.localPosition = trans;
                }
            }
        }

        UpdateSortingLayerVFX();
    }

    private bool ShouldDrawRightBorder(WorldCoordinate worldLocation)
    {
        // Steps one tile in +X and converts that world coordinate to a kingdom coordinate. It then
        // turns that into a kingdom id with HelixArrayCalaculater.GetIndex and reports true when
        // that kingdom is not active.
        ++worldLocation.X;
        WorldCoordinate rightCoordinate = PVPMapData.CalculateKingdomCoordinate(worldLocation);
        int rightKingdomId = HelixArrayCalaculater.GetIndex(rightCoordinate.X, rightCoordinate.Y);
        return !PVPMapData.IsKingdomActive(rightKingdomId);
    }

    private bool ShouldDrawBottomBorder(WorldCoordinate worldLocation)
    {
        // Same as ShouldDrawRightBorder, but stepping one tile in +Y.
        ++worldLocation.Y;
        WorldCoordinate belowCoordinate = PVPMapData.CalculateKingdomCoordinate(worldLocation);
        int belowKingdomId = HelixArrayCalaculater.GetIndex(belowCoordinate.X, belowCoordinate.Y);
        return !PVPMapData.IsKingdomActive(belowKingdomId);
    }

    private IVfx GetVfx(VisualEffect slot)
    {
        return VfxManager.Instance.GetVfxByGuid(m_VFXHandles[(int)slot]);
    }

    private void UpdateSortingLayerIndex()
    {
        if (m_TileAsset != null && m_TileData != null)
        {
            // Requires both the tile data and the loaded asset, since the index depends on the
            // asset's ySize. Otherwise the previous index stays.
            m_SortingLayerIndex = CalculateSortingLayerIndex(m_TileData.Container.Viewport, m_TileData.Position.y, m_TileAsset.ySize);
        }
    }

    public int GetSortingLayerID()
    {
        // Recomputes before answering, so callers get the layer for the current viewport position.
        UpdateSortingLayerIndex();
        return GetSortingLayerID(m_SortingLayerIndex);
    }

    public string GetSortingLayerName()
    {
        UpdateSortingLayerIndex();
        return GetSortingLayerName(m_SortingLayerIndex);
    }

    private void UpdateSortingLayerVFX()
    {
        // Applies the same layer name to every playing effect through its
        // RendererSortingLayerIdModifier. Slots with no effect or no modifier are skipped.
        for (int i = 0; i < m_VFXHandles.Length; ++i)
        {
            IVfx vfx = VfxManager.Instance.GetVfxByGuid(m_VFXHandles[i]);
            if (vfx != null)
            {
                RendererSortingLayerIdModifier sortingModifier = vfx.gameObject.GetComponentInChildren<RendererSortingLayerIdModifier>();
                if (sortingModifier != null)
                {
                    sortingModifier.SortingLayerName = GetSortingLayerName(m_SortingLayerIndex);
                }
            }
        }
    }

    private void UpdateSortingLayerAsset()
    {
        if (m_TileAsset)
        {
            // Passes this object as the ISortingLayerCalculator, so the asset can query
            // GetSortingLayerID or GetSortingLayerName itself.
            m_TileAsset.SetSortingLayerID(this);
        }
    }

    private void UpdateSortingLayerBanner()
    {
        if (m_Banner)
        {
            m_Banner.SetSortingLayerID(this);
        }
    }

    private void UpdateSortingLayerIndicator()
    {
        if (m_Indicator)
        {
            m_Indicator.SetSortingLayerID(this);
        }
    }

    private string GetBannerSpriteName(TileType type)
    {
        // Types with no entry, such as Terrain, return string.Empty. GenerateOnDemand only asks
        // for a banner when SpriteBanner.CanHaveBanner allows the type.
        switch (type)
        {
            case TileType.City:
                return "PVPCityBanner";

            case TileType.Resource1:
            case TileType.Resource2:
            case TileType.Resource3:
            case TileType.Resource4:
                return "PVPResourceBanner";

            case TileType.Camp:
                return "PVPCampBanner";
            case TileType.Encounter:
            case TileType.GveCamp:
            case TileType.EventVisitNPC:
                return "PVPEncounterBanner";
            case TileType.AllianceFortress:
                return "PVPFortressBanner";
            case TileType.AllianceWarehouse:
                return "PVPStoreHouseBanner";
            case TileType.AllianceSuperMine:
                return "PVPSuperMineBanner";
            case TileType.AlliancePortal:
                return "PVPPortalBanner";
            case TileType.AllianceHospital:
                return "PVPHospitalBanner";
            case TileType.AllianceTemple:
                return "PVPTempleBanner";
            case TileType.WorldBoss:
                return "PVPWorldBossBanner";
            case TileType.Wonder:
                return "PVPWonderBanner";
            case TileType.WonderTower:
                return "PVPWonderTowerBanner";
            case TileType.Digsite:
                return "PVPDigsiteBanner";
            default:
                return string.Empty;
        }
    }

    private static PrefabSpawnRequest GenerateTileAsset(TileData tile, PrefabSpawnRequestCallback callback)
    {
        // Returning null leaves no pending request, so GenerateOnDemand retries on the next Show.
        if (!PVPSystem.IsAvailable)
        {
            return null;
        }

        if (tile.UseReference)
        {
            return GenerateTileAssetByName("tiles_blank", PVPSystem.inst.Map.Terrains, callback);
        }

        TileType type = tile.TileType;
        // Depends on enum order: types at or after Wonder take their prefab name from
        // PVPMapData.DefaultAssets, keyed by the type's integer value. When the entry is missing
        // or empty, tiles_unknown is used instead.
        if ( type >= TileType.Wonder )
        {
            string prefabName = string.Empty;
            PVPMapData.DefaultAssets.TryGetValue((int)type, out prefabName);
            prefabName = string.IsNullOrEmpty(prefabName) ? "tiles_unknown" : prefabName;
            return GenerateTileAssetByName(prefabName, PVPSystem.inst.Map.Wonders, callback);
        }
        else
        {
            switch (type)
            {
                // Encounter, WorldBoss and EventVisitNPC pass their looked-up data as userData, so
                // OnTileAssetLoaded can pick the model. Missing data yields no request.
                case TileType.Encounter:
                    {
                        var data = ConfigManager.inst.DB_WorldEncount.GetData(tile.ResourceId);
                        if (data != null)
                            return GenerateTileAssetByName("MONSTER_TEST_0", PVPSystem.inst.Map.Monsters, callback, data);
                    }
                    return null;
                case TileType.WorldBoss:
                    {
                        var bossData = DB.DBManager.inst.DB_WorldBossDB.Get(tile.ResourceId);
                        if (bossData != null)
                            return GenerateTileAssetByName("WORLD_BOSS", PVPSystem.inst.Map.Monsters, callback, bossData);
                    }
                    return null;
                case TileType.EventVisitNPC:
                    {
                        var visitData = ConfigManager.inst.DB_FestivalVisit.GetData(tile.ResourceId);
                        if (visitData != null)
                            return GenerateTileAssetByName("MONSTER_TEST_0", PVPSystem.inst.Map.Monsters, callback, visitData);
                    }
                    return null;
                case TileType.GveCamp:
                    return GenerateTileAssetByName("tiles_gve_camp", PVPSystem.inst.Map.Wonders, callback);
                case TileType.Digsite:
                    return GenerateTileAssetByName("tiles_digsite", PVPSystem.inst.Map.Resources, callback);
                case TileType.City:
                    {
                        var cityData = DB.DBManager.inst.DB_City.Get(tile.CityID);
                        if (cityData != null)
                        {
                            // Stronghold level L maps to prefab index L-1, clamped to the table.
                            // For example, with five names, level 1 gives 0, level 0 also gives 0,
                            // and level 9 gives 4.
                            int strongholdLvl = Math.Min(Math.Max(0, cityData.buildings.level_stronghold - 1), PVPMap.CityPrefabNames.Length - 1);
                            return GenerateTileAssetByName(PVPMap.CityPrefabNames[strongholdLvl], PVPSystem.inst.Map.Cities, callback);
                        }
                    }
                    // A city without a record breaks out of the switch and reaches the tileset
                    // fallback below.
                    break;
                case TileType.AllianceFortress:
                    {
                        AllianceBuildingStaticInfo asi = ConfigManager.inst.DB_AllianceBuildings.Get(tile.FortressData.ConfigId);
                        return GenerateTileAssetByName(PVPMap.GetAllianceBuildingPrefab(asi.type), PVPSystem.inst.Map.Fortress, callback);
                    }
                case TileType.AllianceWarehouse:
                    return GenerateTileAssetByName(PVPMap.GetAllianceBuildingPrefab((int)AllianceBuildingType.STOREHOUSE), PVPSystem.inst.Map.Fortress, callback);
                case TileType.AlliancePortal:
                    return GenerateTileAssetByName(PVPMap.GetAllianceBuildingPrefab((int)AllianceBuildingType.PORTAL), PVPSystem.inst.Map.Fortress, callback);
                case TileType.AllianceHospital:
                    return GenerateTileAssetByName(PVPMap.GetAllianceBuildingPrefab((int)AllianceBuildingType.HOSPITAL), PVPSystem.inst.Map.Fortress, callback);
                case TileType.AllianceTemple:
                    return GenerateTileAssetByName(PVPMap.GetAllianceBuildingPrefab((int)AllianceBuildingType.DRAGON_ALTAR), PVPSystem.inst.Map.Fortress, callback);
                case TileType.AllianceSuperMine:
                    if (tile.SuperMineData != null)
                    {
                        AllianceBuildingStaticInfo asi = ConfigManager.inst.DB_AllianceBuildings.Get(tile.SuperMineData.ConfigId);
                        return GenerateTileAssetByName(PVPMap.GetAllianceBuildingPrefab(asi.type), PVPSystem.inst.Map.Fortress, callback);
                    }
                    return null;
                case TileType.Resource1:
                case TileType.Resource2:
                case TileType.Resource3:
                case TileType.Resource4:
                case TileType.Camp:
                    return GenerateTileAssetByTileID(tile.TileID, PVPSystem.inst.Map.Resources, callback);
                case TileType.StaticTerrain:
                case TileType.Mountain:
                case TileType.WonderTree:
                    return GenerateTileAssetByTileID(tile.TileID, PVPSystem.inst.Map.Terrains, callback);
                case TileType.Terrain:
                    // With the environment setting off, terrain is drawn with the blank tile
                    // prefab instead of its tileset prefab.
                    if (!SettingManager.Instance.IsEnvironmentOff)
                        return GenerateTileAssetByTileID(tile.TileID, PVPSystem.inst.Map.Terrains, callback);
                    else
                        return GenerateTileAssetByName("tiles_blank", PVPSystem.inst.Map.Terrains, callback);
                case TileType.Water:
                    return GenerateTileAssetByTileID(tile.TileID, PVPSystem.inst.Map.Water, callback);
            }
        }

        // Reached by types not handled above and by a city with no record. It spawns from the
        // tileset under the map root.
        return GenerateTileAssetByTileID(tile.TileID, PVPSystem.inst.Map.transform, callback);
    }

    private static PrefabSpawnRequest GenerateTileAssetByTileID(long tileID, Transform parent, PrefabSpawnRequestCallback callback, object userData = null)
    {
        if (!PVPSystem.IsAvailable || PVPSystem.inst.Map == null)
            return null;

        TileDefinition definition = null;
        // An unknown tile ID leaves definition null and produces no request.
        PVPMapData.Tileset.TryGetValue(tileID, out definition);

        if (definition != null)
        {
            return PrefabManager.Instance.SpawnAsync(definition.Prefab, parent, callback, userData);
        }
        else
        {
            return null;
        }
    }

    private static PrefabSpawnRequest GenerateTileAssetByName(string name, Transform parent, PrefabSpawnRequestCallback callback, object userData = null)
    {
        return PrefabManager.Instance.SpawnAsync(name, parent, callback, userData);
    }

    private void PlayEffect(VisualEffect slot, Transform parent)
    {
        // Stopping first keeps one effect per slot and keeps the old handle from being overwritten
        // while its effect still plays.
        StopCurrentEffect(slot);
        m_VFXHandles[(int)slot] = VfxManager.Instance.CreateAndPlay(m_VFXPaths[(int)slot], parent);
    }

    private void StopCurrentEffect(VisualEffect effect)
    {
        if (m_VFXHandles[(int)effect] != -1)
        {
            VfxManager.Instance.Delete(m_VFXHandles[(int)effect]);
            m_VFXHandles[(int)effect] = -1;
        }
    }

    #region ISortingLayerCalculator implementation

    /// <summary>
    /// Negates py and measures its distance above the viewport bottom in half-tile units. It then
    /// shifts by (ySize - 1) halves and rounds by adding 0.5 before the int cast. Example with
    /// PixelsPerTile.y = 100, viewport.y = 0, py = -200 and ySize = 1: (200 - 0 - 50 + 50) / 50 +
    /// 0.5 = 4.5, which gives index 4. The cast truncates toward zero, so this rounds to nearest
    /// only for non-negative values.
    /// </summary>
    public static int CalculateSortingLayerIndex(Rect viewport, float py, float ySize)
    {
        py = -py;
        float oneHalfPixelsPerTile = 0.5f * PVPMapData.PixelsPerTile.y;
        float viewportBottom = -viewport.y;
        return (int)((py - viewportBottom - oneHalfPixelsPerTile + ySize * oneHalfPixelsPerTile) / oneHalfPixelsPerTile + 0.5f);
    }

    public static int GetSortingLayerID(int sortingLayerIndex)
    {
        // Indexes outside the table return 0 instead of a looked-up ID.
        if (0 <= sortingLayerIndex && sortingLayerIndex < SORTING_LAYER_COUNT)
        {
            return SORTING_LAYER_IDS[sortingLayerIndex];
        }

        return 0;
    }

    public static string GetSortingLayerName(int sortingLayerIndex)
    {
        if(0 <= sortingLayerIndex && sortingLayerIndex < SORTING_LAYER_COUNT)
        {
            return SORTING_LAYER_NAMES[sortingLayerIndex];
        }

        // Indexes outside the table fall back to the Default entry.
        return SORTING_LAYER_NAMES[0];
    }

    #endregion
}
