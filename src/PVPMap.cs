/*
 * Drives the kingdom map view as a Unity component. Setup loads tile data and prefab routes,
 * scales the map transform and binds the shared tile camera, and Shutdown undoes these steps. Each
 * frame Update turns the screen centre into map pixels; once it moves past half a tile, Update
 * pushes a new centre, clip viewport and kingdom coordinate into PVPMapData and then culls. Taps
 * and drags come in through camera callbacks and are routed by the current PVPMapMode. In Normal
 * mode a tap highlights a tile and fills the touch-circle menu from its type, owner, alliance and
 * kingdom, while the Enter* methods switch to teleport, turret or spell modes through
 * SetPVPMapMode.
 */
using UnityEngine;
using System;
using System.Collections;
using DB;
using System.Collections.Generic;
using I2.Loc;
using UI;

/// <summary>
/// Most state here belongs to the instance. PendingGotoRequest, ShowCircle and CircleLocation are
/// static, so other code can ask the map to move or open a menu without holding a reference. Update
/// reads these requests and clears them once it has acted on them.
/// </summary>
public class PVPMap : MonoBehaviour
{
#region Loader
    [Tooltip("All possible tile prefabs goes here for reference")]
	public Transform Resources;
    public Transform Cities;
    public Transform Monsters;
    public Transform Wonders;
    public Transform Terrains;
    public Transform Water;
    public Transform Fortress;
    public Transform Bannar;

	/// <summary>
	/// Setting this to true makes the next Update recompute the centre, viewport and kingdom
	/// coordinate even if the camera moved less than the tolerance. Update sets it back to false in
	/// the same pass, so one assignment forces one refresh.
	/// </summary>
	public bool ForceUpdate = false;
    /// <summary>
    /// The last clip rectangle sent to PVPMapData, in map pixel units. The y edges are swapped, so
    /// its height is negative and y is the top edge. Update refreshes it when the camera moves and
    /// OnZoom refreshes it when the zoom changes.
    /// </summary>
    public Rect Viewport = new Rect();

   	/// <summary>
   	/// Both references stay null until SetupCamera finds the UI manager and its tile camera. Update
   	/// returns at once while either is null, so Setup must run before the map reacts to the camera.
   	/// </summary>
   	private UIManager m_UIManager = null;
    private TileCamera m_TileCamera = null;
    /// <summary>
    /// The z = 0 plane with its normal facing back. Screen and viewport rays are intersected with
    /// it to find where on the map a point lands, and SetupCamera gives the same plane to the tile
    /// camera so both use one map surface.
    /// </summary>
    private Plane m_XYPlane = new Plane(Vector3.back, Vector3.zero);
    /// <summary>
    /// ShowHighlight creates this on first use from PVPSystem's prefab and reuses it for every
    /// later tile. HideHighlight only deactivates it and never destroys it.
    /// </summary>
    private GameObject m_Highlight = null;
    /// <summary>
    /// An empty anchor object created on the first menu request. It is moved to the highlight's
    /// position each time so the touch circle opens over the selected tile.
    /// </summary>
    private GameObject m_CircleNode = null;

    /// <summary>
    /// Map pixel position of the screen centre at the last accepted refresh. Update measures camera
    /// movement against it, and OnEnterKingdomBlock uses it to find the block being entered.
    /// </summary>
    private Vector3 m_LastTarget = Vector3.zero;
    /// <summary>
    /// The tile the last touch circle was built for. OnTrade, OnGveAttack and OnTakeBackFortress
    /// act on this tile, so they depend on ShowCircleAt having selected one first.
    /// </summary>
    private TileData m_SelectedTile = null;
    /// <summary>
    /// Kingdom coordinate under the screen centre, refreshed by Update. EnterTeleportMode and
    /// EnterPlaceTurretMode overwrite it with their target, and the one-argument
    /// EnterMultipleSpellMode aims at its current value.
    /// </summary>
    private Coordinate m_CurrentKXY;

    /// <summary>
    /// Set ShowCircle to true together with CircleLocation to request a menu. Update opens it once
    /// the PVP system is available and map data has loaded, then clears the flag so the menu opens
    /// only once.
    /// </summary>
    public static bool ShowCircle;
    public static Coordinate CircleLocation;

    /// <summary>
    /// The current interaction mode. Change it only through SetPVPMapMode, which destroys the
    /// previous mode's helper objects and restores camera and UI input before the new mode starts.
    /// </summary>
    private PVPMapMode m_PVPMapMode = PVPMapMode.Normal;

    /// <summary>
    /// Each helper below exists only while its mode is active. SetPVPMapMode instantiates it from a
    /// prefab when the mode is entered and destroys it when the mode is left.
    /// </summary>
    private TeleportHighlight m_TeleportHighlight = null;
    private AllianceTurretHighlight m_AllianceTurrentHighlight = null;
    private SingleCastSpellDialog m_SingleCastSpellDialog = null;
    private SingleCastSpellSelection m_SingleCastSpellSelection = null;
    private SpellRangeHighlight m_SpellRangeHighlight = null;
    /// <summary>
    /// The tile whose spell-able marker is showing. It is reset to SpellAbleNone before another
    /// tile is marked and when single-spell mode ends, so at most one tile carries a marker from
    /// here.
    /// </summary>
    protected TileData m_PreviousSpellTileData = null;

    /// <summary>
    /// Holds the camera position saved by FocusTile and the flag that blocks a second save.
    /// BackToOriStats returns the camera to that position.
    /// </summary>
    private CameraPara m_CameraPara = new CameraPara();

    /// <summary>
    /// Thirty stronghold tile prefab names, level 1 to 30. RegisterRouteMapping maps each name to
    /// Prefab/Tiles plus the name, so code elsewhere can load them by name.
    /// </summary>
    public static readonly string[] CityPrefabNames = new string[] {
        "tiles_stronghold_lv1",
        "tiles_stronghold_lv2",
        "tiles_stronghold_lv3",
        "tiles_stronghold_lv4",
        "tiles_stronghold_lv5",
        "tiles_stronghold_lv6",
        "tiles_stronghold_lv7",
        "tiles_stronghold_lv8",
        "tiles_stronghold_lv9",
        "tiles_stronghold_lv10",
        "tiles_stronghold_lv11",
        "tiles_stronghold_lv12",
        "tiles_stronghold_lv13",
        "tiles_stronghold_lv14",
        "tiles_stronghold_lv15",
        "tiles_stronghold_lv16",
        "tiles_stronghold_lv17",
        "tiles_stronghold_lv18",
        "tiles_stronghold_lv19",
        "tiles_stronghold_lv20",
        "tiles_stronghold_lv21",
        "tiles_stronghold_lv22",
        "tiles_stronghold_lv23",
        "tiles_stronghold_lv24",
        "tiles_stronghold_lv25",
        "tiles_stronghold_lv26",
        "tiles_stronghold_lv27",
        "tiles_stronghold_lv28",
        "tiles_stronghold_lv29",
        "tiles_stronghold_lv30",
    };

    /// <summary>
    /// Prefab names keyed by the int value of AllianceBuildingType. RegisterRouteMapping registers
    /// them, and GetAllianceBuildingPrefab looks them up.
    /// </summary>
    private static Dictionary<int, string> AllAllianceBuildingPrefabNames = new Dictionary<int, string>()
    {
        {(int)AllianceBuildingType.FORTRESS, "tiles_alliance_fortress"},
        {(int)AllianceBuildingType.TURRET, "tiles_alliance_turret"},
        {(int)AllianceBuildingType.STOREHOUSE, "tiles_alliance_storehouse"},
        {(int)AllianceBuildingType.FARM, "tiles_alliance_farm"},
        {(int)AllianceBuildingType.SAWMIL, "tiles_alliance_sawmil"},
        {(int)AllianceBuildingType.MINE, "tiles_alliance_mine"},
        {(int)AllianceBuildingType.HOUSE, "tiles_alliance_house"},
        {(int)AllianceBuildingType.PORTAL, "tiles_alliance_portal"},
        {(int)AllianceBuildingType.HOSPITAL, "tiles_alliance_hospital"},
        {(int)AllianceBuildingType.DRAGON_ALTAR, "tiles_alliance_dragon_altar"},
    };

    /// <summary>
    /// A request to centre the camera. Any K above zero counts as pending. Update calls
    /// GotoLocation once without smoothing and then zeroes K, X and Y, so a K of 0 means no request
    /// is waiting.
    /// </summary>
    public static Coordinate PendingGotoRequest = default(Coordinate);

    /// <summary>
    /// Finds the building's config row by id and passes its type to GetAllianceBuildingPrefab. If
    /// the id has no config row it throws instead of returning a fallback name, unlike the type
    /// lookup below.
    /// </summary>
    public static string GetAllianceBuildingPrefabByBuildingId(int allianceBuildingId)
    {
        var info = ConfigManager.inst.DB_AllianceBuildings.Get(allianceBuildingId);
        if (info != null)
        {
            return GetAllianceBuildingPrefab(info.type);
        }
        throw new Exception(string.Format("PVPMap::GetAllianceBuildingPrefabByBuildingId({0}) -> invalid allianceBuildingId", allianceBuildingId));
    }

    /// <summary>
    /// Any type not in the table, such as a building type with no entry here, returns the fortress
    /// prefab name instead of failing, so callers always receive a name.
    /// </summary>
    public static string GetAllianceBuildingPrefab(int allianceBuildingType)
    {
        string name;
        if (!AllAllianceBuildingPrefabNames.TryGetValue(allianceBuildingType, out name))
        {
            name = "tiles_alliance_fortress";
        }
        return name;
    }

    public TileData SelectedTile
    {
        get
        {
            return m_SelectedTile;
        }
    }

    public Coordinate CurrentKXY
    {
        get
        {
            return m_CurrentKXY;
        }
        set
        {
            m_CurrentKXY = value;
        }
    }

	/// <summary>
	/// Runs in a fixed order. A pending goto is applied first, so the centre computed below already
	/// reflects the new camera target. Centre, viewport and coordinate work runs only when the
	/// camera moved beyond the tolerance. CullAndShow runs on every frame in which the cloud is
	/// gone.
	/// </summary>
	void Update()
	{
		// Skips the frame until SetupCamera has bound the camera and UI manager, and while the
		// engine is unavailable or shutting down.
		if (m_TileCamera == null || m_UIManager == null || GameEngine.IsAvailable == false || GameEngine.IsShuttingDown == true) return;

        // The struct is copied into a local because the static fields are reset one by one below.
        var needCenter = PVPMap.PendingGotoRequest;
        if (needCenter.K > 0)
        {
            GotoLocation(needCenter, false);
            PVPMap.PendingGotoRequest.K = 0;
            PVPMap.PendingGotoRequest.Y = 0;
            PVPMap.PendingGotoRequest.X = 0;
        }

        // While the cloud transition covers the screen, the map is not moved, refreshed or culled,
        // and deferred menu requests keep waiting.
        if (!UIManager.inst.Cloud.HadCloud)
        {
            // convert screen center to map pixel position
            Vector2 screenCenter = new Vector2(0.5f * Screen.width, 0.5f * Screen.height);
            Vector3 target = ConvertScreenPositionToPixelPosition(screenCenter);
            // The city location marker receives the centre in map pixels on every frame, even when
            // the tolerance check below skips the data refresh.
            UIManager.inst.publicHUD.CityLocationMarker.SetPosition(target);

            float updateTolerance = GetUpateTolerance();
            // Example: with PixelsPerTile.y = 100 the tolerance is 50. A pan of 30 pixels leaves
            // PVPMapData untouched, while a pan of 60 pixels, or ForceUpdate, triggers a full
            // refresh.
            if (Vector3.Distance(target, m_LastTarget) > updateTolerance || ForceUpdate == true)
            {
                ForceUpdate = false;

                // The centre is converted to a world coordinate first and fed to the data, then
                // the clip viewport, then the kingdom coordinate. lastKxy is captured before it is
                // overwritten so the HUD receives both the old and the new coordinate.
                WorldCoordinate center = PVPMapData.ConvertPixelPositionToWorldCoordinate(target);
                PVPMapData.Instance.UpdateCenter(center);

                Viewport = GetClipViewport();
                PVPMapData.Instance.UpdateViewport(Viewport);

                var lastKxy = m_CurrentKXY;
                m_CurrentKXY = PVPMapData.ConvertWorldCoordinateToKXY(center);

                UIManager.inst.publicHUD.UpdateKingdomCoordinate(m_CurrentKXY, lastKxy);
                m_LastTarget = target;
            }

            // A deferred menu request waits for both the PVP system and loaded map data, because
            // ShowCircleAt needs the tile reference at CircleLocation.
            if (PVPSystem.IsAvailable && PVPMapData.Instance.IsLoaded && ShowCircle == true)
            {
                ShowCircle = false;
                ShowCircleAt(CircleLocation);
            }
            // Runs every frame outside the cloud, after any centre or viewport change in this
            // pass, so culling always uses the latest values.
            PVPMapData.Instance.CullAndShow();
        }
	}

    /// <summary>
    /// Half of one tile's height in map pixels, the distance the centre must move before Update
    /// refreshes the map data.
    /// </summary>
    private static float GetUpateTolerance()
    {
        return 0.5f * PVPMapData.PixelsPerTile.y;
    }

    /// <summary>
    /// Takes the camera viewport in world units, converts it to map pixels with the y edges
    /// swapped, then pads it with ExpandViewport. Update and OnZoom both send the result to
    /// PVPMapData.
    /// </summary>
    public Rect GetClipViewport()
    {
        // expanded to cover any possible overlap with 2Ds.
        Rect viewport = m_TileCamera.GetViewport();
        viewport = ConvertCameraViewport2MapArea(viewport);
        viewport = ExpandViewport(viewport);
        return viewport;
    }

    /// <summary>
    /// Pads the rectangle by two tiles left and right and four tiles top and bottom. Because the
    /// incoming height is negative and y is the top edge, raising y and lowering height both push
    /// outward. Example with 10x10 tiles: x=0, w=100, y=50, h=-50 becomes x=-20, w=140, y=90,
    /// h=-130, covering x -20..120 and y -40..90.
    /// </summary>
    private static Rect ExpandViewport(Rect viewport)
    {
        float x = viewport.x;
        float y = viewport.y;
        float w = viewport.width;
        float h = viewport.height;

        x -= 2 * PVPMapData.PixelsPerTile.x;
        y += 4 * PVPMapData.PixelsPerTile.y;
        w += 4 * PVPMapData.PixelsPerTile.x;
        h -= 8 * PVPMapData.PixelsPerTile.y;

        viewport.x = x;
        viewport.y = y;
        viewport.width = w;
        viewport.height = h;

        return viewport;
    }

    /// <summary>
    /// Hides the highlight and closes the touch circle before moving the camera, so no menu stays
    /// tied to a tile that scrolls away. In multiple-spell mode the range highlight follows to the
    /// new location. Does nothing before SetupCamera has bound the camera.
    /// </summary>
    public void GotoLocation(Coordinate location, bool smoothTranslation = false)
    {
        if (m_TileCamera != null)
        {
            HideHighlight();
            UIManager.inst.CloseKingdomTouchCircle();
            m_TileCamera.SetTargetLookLocation(location, smoothTranslation);
            // The Unity null check is false outside multiple-spell mode, because SetPVPMapMode
            // sets this reference back to null when that mode ends.
            if (m_SpellRangeHighlight)
            {
                m_SpellRangeHighlight.SetLocation(PVPMapData.ConvertTileKXYToWorldCoordinate(location));
            }
        }
    }

    /// <summary>
    /// Converts a screen point to a point on the map plane, then to a tile kingdom coordinate. A
    /// ray that misses the plane yields the world origin, which then maps to whatever tile lies
    /// there.
    /// </summary>
    private Coordinate ConvertScreenPointToKXY(Vector2 screenPosition)
    {
        Vector3 worldPosition = ConvertScreenPositionToWorldPosition(screenPosition);
        return PVPMapData.ConvertWorldPositionToTileKXY(worldPosition);
    }

    /// <summary>
    /// Casts a ray from the tile camera through the screen point onto the z = 0 plane. If
    /// Plane.Raycast finds no forward hit, it returns Vector3.zero.
    /// </summary>
    private Vector3 ConvertScreenPositionToWorldPosition(Vector2 point)
    {
        Ray r = m_TileCamera.GetComponent<Camera>().ScreenPointToRay(point);
        float rayDistance = 0f;
        if (m_XYPlane.Raycast(r, out rayDistance))
        {
            return r.GetPoint(rayDistance);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Same as the screen version, but it takes a 0..1 viewport point, such as the result of
    /// another camera's WorldToViewportPoint.
    /// </summary>
    private Vector3 ConvertViewportPositionToWorldPosition(Vector3 vp)
    {
        Ray r = m_TileCamera.GetComponent<Camera>().ViewportPointToRay(vp);
        float rayDistance = 0f;
        if (m_XYPlane.Raycast(r, out rayDistance))
        {
            return r.GetPoint(rayDistance);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Divides by the map scale set in Setup to turn a world point into map pixels. Example:
    /// tileMapScale 0.01 and world hit (3, 2, 0) gives pixel position (300, 200, 0).
    /// </summary>
    private Vector3 ConvertScreenPositionToPixelPosition(Vector2 screenPosition)
    {
        float mapToPixelScale = 1 / GameEngine.Instance.tileMapScale;
        Vector3 target = ConvertScreenPositionToWorldPosition(screenPosition);
        return mapToPixelScale * target;
    }

    /// <summary>
    /// Sizes and places the highlight for the tile's span. For a multi-tile object tapped on a
    /// non-centre tile, the highlight moves down by half of the extra rows. Example: ySpan 3 and
    /// PixelsPerTile.y 100 shift it down by 100 pixels, and it is scaled xSpan wide and 3 tall.
    /// </summary>
    private void ShowHighlight(TileData tile)
    {
        if (m_Highlight == null)
        {
            m_Highlight = GameObject.Instantiate(PVPSystem.inst.TileHight);
            // Parented to the map, so its local position is in the same pixel units as
            // TileData.Position.
            m_Highlight.transform.parent = gameObject.transform;
            m_Highlight.transform.rotation = Quaternion.identity;
            m_Highlight.transform.localScale = Vector3.one;
        }

        int xSpan, ySpan;
        if (tile.GetMultiTileSize(out xSpan, out ySpan) && tile.IsCenter == false)
        {
            m_Highlight.transform.localPosition = new Vector3(
                tile.Position.x,
                tile.Position.y - ((ySpan - 1) * PVPMapData.PixelsPerTile.y * 0.5f),
                tile.Position.z);
            m_Highlight.transform.localScale = new Vector3(1f * xSpan, 1f * ySpan, 1f);
        }
        else
        {
            // Centre tiles and single tiles sit at the tile position itself, scaled by whatever
            // spans GetMultiTileSize wrote to its out parameters.
            m_Highlight.transform.localPosition = tile.Position;
            m_Highlight.transform.localScale = new Vector3(xSpan, ySpan, 1f);
        }

        m_Highlight.SetActive(true);
    }

    /// <summary>
    /// The Unity boolean check is also false for a destroyed object, so calling this before any
    /// highlight exists is harmless.
    /// </summary>
    public void HideHighlight()
    {
        if (m_Highlight)
        {
            m_Highlight.SetActive(false);
        }
    }

    /// <summary>
    /// The camera's drag callback. It sends the gesture to the active mode's helper: Started begins
    /// a drag, Updated moves it, and any other phase ends it. Normal and single-spell modes ignore
    /// drags here.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        if (m_PVPMapMode == PVPMapMode.Teleport)
        {
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                m_TeleportHighlight.StartDragging(gesture);
            }
            else if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                m_TeleportHighlight.UpdateDragging(gesture);
            }
            else
            {
                m_TeleportHighlight.StopDragging();
            }
        }
        else if (m_PVPMapMode == PVPMapMode.Turret)
        {
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                m_AllianceTurrentHighlight.StartDragging(gesture);
            }
            else if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                m_AllianceTurrentHighlight.UpdateDragging(gesture);
            }
            else
            {
                m_AllianceTurrentHighlight.StopDragging();
            }
        }
        else if (m_PVPMapMode == PVPMapMode.MultipleSpell)
        {
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                m_SpellRangeHighlight.StartDragging(gesture);
            }
            else if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                m_SpellRangeHighlight.UpdateDragging(gesture);
            }
            else
            {
                m_SpellRangeHighlight.StopDragging();
            }
        }
    }

	/// <summary>
	/// The camera's tap callback. Normal mode builds the touch circle. Teleport and turret modes
	/// may cancel the mode, single-spell mode picks a target tile, and multiple-spell taps do
	/// nothing.
	/// </summary>
	public void OnTap(TapGesture inGesture)
    {
        if (m_PVPMapMode == PVPMapMode.Normal)
        {
            TapInNormalMode(inGesture);
        }
        else
        {
            if (m_PVPMapMode == PVPMapMode.Teleport)
            {
                TapInTeleportMode(inGesture);
            }
            else if (m_PVPMapMode == PVPMapMode.Turret)
            {
                TapInPlaceTurretMode(inGesture);
            }
            else if (m_PVPMapMode == PVPMapMode.SingleSpell)
            {
                TapInSingleSpellMode(inGesture);
            }
            else if (m_PVPMapMode == PVPMapMode.MultipleSpell)
            {
                TapInMultipleSpellMode(inGesture);
            }
        }
    }

    /// <summary>
    /// A tap outside the teleport footprint returns to Normal mode. In WORLD_TELEPORT mode such
    /// taps are ignored, so only the helper's own cancel or confirm leaves the mode.
    /// </summary>
    private void TapInTeleportMode(TapGesture inGesture)
    {
        Vector3 worldPosition = m_TileCamera.GetWorldHitPoint(inGesture.Position);
        WorldCoordinate kxyz = PVPMapData.ConvertWorldPositionToWorldCoordinate(worldPosition);
        if (m_TeleportHighlight.IsCollide(kxyz) == false && m_TeleportHighlight.GetTeleportMode() != TeleportMode.WORLD_TELEPORT)
        {
            EnterNormalMode();
        }
    }

    /// <summary>
    /// Tapping anywhere outside the turret footprint cancels placement and returns to Normal mode.
    /// </summary>
    private void TapInPlaceTurretMode(TapGesture inGesture)
    {
        Vector3 worldPosition = m_TileCamera.GetWorldHitPoint(inGesture.Position);
        WorldCoordinate kxyz = PVPMapData.ConvertWorldPositionToWorldCoordinate(worldPosition);
        if (m_AllianceTurrentHighlight.IsCollide(kxyz) == false)
        {
            EnterNormalMode();
        }
    }

    /// <summary>
    /// Both handlers run on every tap. Each one returns at once when the dialog holds no skill of
    /// its kind, so only the skill passed to EnterSingleSpellMode has any effect.
    /// </summary>
    private void TapInSingleSpellMode(TapGesture inGesture)
    {
        var templeSkillInfo = m_SingleCastSpellDialog.GetTempleSkill();
        TapInTempleSkill(inGesture, templeSkillInfo);
        var kingSkillInfo = m_SingleCastSpellDialog.GetKingSkill();
        TapInKingSkill(inGesture, kingSkillInfo);
    }

    /// <summary>
    /// The tapped screen point is turned into a tile. A missing or invalid tile leaves the previous
    /// selection as it was. Otherwise the previous marker and selection object are cleared. If the
    /// skill accepts the tile, a selection object is spawned on it and the tile is marked
    /// SpellAbleTrue or SpellAbleFalse. A tile the skill rejects leaves no selection.
    /// </summary>
    private void TapInTempleSkill(TapGesture inGesture, TempleSkillInfo skillInfo)
    {
        if (skillInfo == null)
            return;

        Coordinate kxy = ConvertScreenPointToKXY(inGesture.Position);
        TileData tileData = PVPMapData.Instance.GetReferenceAt(kxy);
        if (tileData != null && tileData.IsValid() && skillInfo != null)
        {
            if (m_PreviousSpellTileData != null)
            {
                m_PreviousSpellTileData.CurrentSpellAbleState = TileData.SpellAbleState.SpellAbleNone;
                m_PreviousSpellTileData = null;
            }

            // The old selection object is destroyed before any new one is made, so at most one
            // selection marker exists at a time.
            if (m_SingleCastSpellSelection)
            {
                GameObject.Destroy(m_SingleCastSpellSelection.gameObject);
                m_SingleCastSpellSelection = null;
            }

            if (skillInfo.MeetCondition(tileData))
            {
                GameObject singleCastSpellSelection = AssetManager.Instance.HandyLoad("Prefab/Kingdom/SINGLE_CAST_SPELL_SELECTION", typeof(GameObject)) as GameObject;
                singleCastSpellSelection = GameObject.Instantiate(singleCastSpellSelection);

                m_SingleCastSpellSelection = singleCastSpellSelection.GetComponent<SingleCastSpellSelection>();
                // Parented to the map so the tile's pixel position can be used directly as its
                // local position.
                m_SingleCastSpellSelection.transform.parent = PVPSystem.inst.Map.transform;
                m_SingleCastSpellSelection.transform.localPosition = tileData.Position;
                m_SingleCastSpellSelection.transform.localScale = Vector3.one;

                m_SingleCastSpellSelection.SetData(skillInfo, tileData);

                string error = string.Empty;
                // The error text is filled by reference but not used here. Only the boolean
                // decides the tile's state.
                bool result = Utils.CanSpellToTargetTile(skillInfo, tileData, ref error);
                tileData.CurrentSpellAbleState = result ? TileData.SpellAbleState.SpellAbleTrue : TileData.SpellAbleState.SpellAbleFalse;

                // Remembered so the next valid tap, or leaving single-spell mode, resets this tile
                // to SpellAbleNone.
                m_PreviousSpellTileData = tileData;
            }
        }
    }

    /// <summary>
    /// Same flow as TapInTempleSkill, but with the king skill's MeetCondition and the king-skill
    /// overload of CanSpellToTargetTile. Both share the same marker, selection object and
    /// previous-tile field.
    /// </summary>
    private void TapInKingSkill(TapGesture inGesture, KingSkillInfo skillInfo)
    {
        if (skillInfo == null)
            return;

        Coordinate kxy = ConvertScreenPointToKXY(inGesture.Position);
        TileData tileData = PVPMapData.Instance.GetReferenceAt(kxy);
        if (tileData != null && tileData.IsValid() && skillInfo != null)
        {
            if (m_PreviousSpellTileData != null)
            {
                m_PreviousSpellTileData.CurrentSpellAbleState = TileData.SpellAbleState.SpellAbleNone;
                m_PreviousSpellTileData = null;
            }

            if (m_SingleCastSpellSelection)
            {
                GameObject.Destroy(m_SingleCastSpellSelection.gameObject);
                m_SingleCastSpellSelection = null;
            }

            if (skillInfo.MeetCondition(tileData))
            {
                GameObject singleCastSpellSelection = AssetManager.Instance.HandyLoad("Prefab/Kingdom/SINGLE_CAST_SPELL_SELECTION", typeof(GameObject)) as GameObject;
                singleCastSpellSelection = GameObject.Instantiate(singleCastSpellSelection);

                m_SingleCastSpellSelection = singleCastSpellSelection.GetComponent<SingleCastSpellSelection>();
                m_SingleCastSpellSelection.transform.parent = PVPSystem.inst.Map.transform;
                m_SingleCastSpellSelection.transform.localPosition = tileData.Position;
                m_SingleCastSpellSelection.transform.localScale = Vector3.one;

                m_SingleCastSpellSelection.SetData(skillInfo, tileData);

                string error = string.Empty;
                bool result = Utils.CanSpellToTargetTile(skillInfo, tileData, ref error);
                tileData.CurrentSpellAbleState = result ? TileData.SpellAbleState.SpellAbleTrue : TileData.SpellAbleState.SpellAbleFalse;

                m_PreviousSpellTileData = tileData;
            }
        }
    }

    private void TapInMultipleSpellMode(TapGesture inGesture)
    {

    }

    /// <summary>
    /// The ray only tests the actor and PVP UI layers. A hit on a UIEventTrigger fires its onClick
    /// directly. A hit inside a PVEMonsterTile opens the circle at that monster's tile, and a miss
    /// opens the circle at the tapped tile. A hit on any other collider in those layers does
    /// nothing.
    /// </summary>
    private void TapInNormalMode(TapGesture inGesture)
    {
        if (m_TileCamera == null || m_TileCamera.GetComponent<Camera>() == null)
        {
            return;
        }

        Ray r = m_TileCamera.GetComponent<Camera>().ScreenPointToRay(inGesture.Position);
        RaycastHit hitInfo;
        // The layer mask combines two bits with OR, so colliders on either layer count and every
        // other layer is ignored.
        if (Physics.Raycast(r, out hitInfo, float.PositiveInfinity, (1 << GameEngine.Instance.ActorLayer | 1 << GameEngine.Instance.PVPUILayer)))
        {
            var uiEventTrigger = hitInfo.collider.gameObject.GetComponent<UIEventTrigger>();
            if (null != uiEventTrigger)
            {
                // UIEventTrigger.current is set while the delegates run and cleared afterwards.
                // The null check keeps a dispatch that is already running from being overwritten.
                if (uiEventTrigger.onClick != null && UIEventTrigger.current == null)
                {
                    UIEventTrigger.current = uiEventTrigger;
                    EventDelegate.Execute(uiEventTrigger.onClick);
                    UIEventTrigger.current = null;
                }
            }

            // need special handling for PVEMonsterTile, the intersection point is incorrectly placed
            // fix so both monster model and monster tile can show the monster detail info
            var monsterTile = hitInfo.collider.gameObject.GetComponentInParent<PVEMonsterTile>();
            if (monsterTile != null)
            {
                // The tile comes from the monster object's local position read as a map pixel
                // position, not from where the ray hit its model.
                Coordinate kxy = PVPMapData.ConvertPixelPositionToTileKXY(monsterTile.transform.localPosition);
                ShowCircleAt(kxy);
            }
        }
        else
        {
            // Nothing on the tested layers was hit, so the tap falls through to the tile under the
            // finger on the z = 0 plane.
            ShowCircleAt(inGesture.Position);
        }
    }

    /// <summary>
    /// Screen-space overload of ShowCircleAt. It converts the point through the map plane to a tile
    /// coordinate and then uses the coordinate overload.
    /// </summary>
    public void ShowCircleAt(Vector3 screenPosition)
    {
        Coordinate kxy = ConvertScreenPointToKXY(screenPosition);
        ShowCircleAt(kxy);
    }

    /// <summary>
    /// The title defaults to 0 when the player has no alliance or no member record. 0 matches
    /// neither allowed value, so only members whose title is TITLE_HIGH_LORD or 3 can invite.
    /// </summary>
    private static bool CanYouInviteTeleport()
    {
        int title = 0;
        AllianceData allianceData = PlayerData.inst.allianceData;
        if (allianceData != null)
        {
            AllianceMemberData memberData = allianceData.members.Get(PlayerData.inst.uid);
            if (memberData != null)
            {
                title = memberData.title;
            }
        }

        return (title == AllianceData.TITLE_HIGH_LORD || title == 3);
    }

    /// <summary>
    /// Needs both conditions. Example: one item_beginnertele with a level 5 city gives true, while
    /// the same item with a level 6 city, or a level 3 city without the item, gives false.
    /// </summary>
    private static bool CanBeginnerTeleport
    {
        get
        {
            bool item = ItemBag.Instance.GetItemCount("item_beginnertele") > 0;
            bool lv = PlayerData.inst.playerCityData.level <= 5;
            return item && lv;
        }
    }

	/// <summary>
	/// True when the Manhattan distance from (640, 1278) is at most 64, whatever K is. Example:
	/// (660, 1300) gives 20 + 22 = 42, inside; (700, 1278) gives 60, inside; (700, 1290) gives 72,
	/// outside.
	/// </summary>
	public static bool InHeitudi(Coordinate location)
	{
		int x = location.X - 640;
		int y = location.Y - 1278;

		return (Mathf.Abs(x) + Mathf.Abs(y)) <= 64;
	}

    /// <summary>
    /// True while the player's current world differs from their home world. Resource, digsite, GvE
    /// camp, fortress and temple menus use it to cut their buttons down.
    /// </summary>
    public bool IsForeigner()
    {
        return PlayerData.inst.userData.world_id != PlayerData.inst.userData.current_world_id;
    }

    /// <summary>
    /// Works as a toggle: if the circle is already open, this call only closes it. Otherwise it
    /// selects the tile, shows the highlight, anchors the circle node and appends buttons by tile
    /// type. Cases that return never open the circle. Cases that break open it, including those
    /// where a Generate helper returned early, with whatever buttons were added.
    /// </summary>
    public void ShowCircleAt(Coordinate location)
    {
        TileData tile = PVPMapData.Instance.GetReferenceAt(location);
        // Missing tiles and tiles whose Teleporting flag is set are ignored entirely. Even an open
        // circle stays open in that case.
        if (tile != null && !tile.Teleporting)
        {
            if (KingdomTouchCircle.Instance.gameObject.activeInHierarchy == true)
            {
                HideHighlight();
                UIManager.inst.CloseKingdomTouchCircle();
                return;
            }

			// Invalid tiles get no selection, highlight or menu.
			if (!tile.IsValid()) return;
			m_SelectedTile = tile;
            ShowHighlight(tile);

			// The anchor is created once and parented to the map so its local position uses map
			// pixel units.
			if (null == m_CircleNode)
			{
				m_CircleNode = new GameObject("KingdomCircleMenu");
				m_CircleNode.transform.parent = gameObject.transform;
			}
			
			// The circle anchor copies the highlight's position, so it inherits the multi-tile
			// offset that ShowHighlight applied.
			m_CircleNode.transform.localPosition = m_Highlight.transform.localPosition;
			m_CircleNode.transform.localScale = Vector3.one;
			
			// The parameters belong to the touch-circle singleton. Buttons are appended to its
			// tList and read when OpenKingdomTouchCircle runs at the end.
			KingdomCirclePara para = KingdomTouchCircle.Instance.Para;
			para.mode = CircleMode.Tile;
			para.tData = tile;

			// Prebuilt buttons keyed by name. Indexing a key that is missing from this dictionary
			// throws KeyNotFoundException.
			Dictionary<string, CityCircleBtnPara> pair = KingdomCircleBtnCollection.Instance.CircleBtnPair;
            
            // Resource tiles get their click sound here. Other types play theirs inside the
            // switch, and some types play none.
            PlaySound(tile.TileType);

			switch (tile.TileType)
			{
                // These four tile types only show a one-button message box, then return without
                // opening the circle.
                case TileType.MineTreasure:
                case TileType.OutLandShabagi:
                case TileType.OutLandBlackVulcan:
                case TileType.OutLandBull:
                    {
                        var param = new MessageBoxWith1Button.Parameter();
                        param.Title = ScriptLocalization.Get("id_uppercase_confirm", true);
                        param.Content = ScriptLocalization.Get("old_version_cannot_do_this_description", true);
                        param.Okay = ScriptLocalization.Get("id_uppercase_okay", true);
                        param.OkayCallback = null;
                        UIManager.inst.OpenPopup("MessageBoxWith1Button", param);
                    }
                    return;
                // Opens the visit dialog for this coordinate, and because the case breaks, the
                // circle opens as well.
                case TileType.EventVisitNPC:
                    UIManager.inst.OpenDlg("FestivalVisitDlg", new FestivalVisitDlg.Parameter() { coordinate = location }, true, true, true);
                    break;
				// Home-world tiles offer placement to the alliance creator or R4 members. They
				// also offer teleport, or cross-back teleport when the city sits in another
				// kingdom, an invite for allowed titles, and occupation only in the city's
				// kingdom. Tiles in other worlds offer cross-kingdom teleports instead.
				case TileType.Terrain:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_space");

                        if (location.K == PlayerData.inst.userData.world_id)
                        {
                            //若是高层人员,则可占领土地
                            var allianceData = DBManager.inst.DB_Alliance.Get(PlayerData.inst.allianceId);
                            if (allianceData != null)
                            {
                                if (allianceData.creatorId == PlayerData.inst.uid || Utils.IsR4Member())
                                {
                                    // The place button first asks the server for alliance details
                                    // and opens the city dialog for the tapped tile only after the
                                    // request succeeds.
                                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_alliance_fort", "id_place", new EventDelegate(() =>
                                    {
                                        var ht = new Hashtable();
                                        ht["alliance_id"] = PlayerData.inst.allianceId;
                                        MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(ht, (_ret, _orgData) =>
                                        {
                                            if (_ret)
                                            {
                                                var p = new AllianceCityDlg.Parameter();
                                                p.targetLocation = tile.Location;
                                                UIManager.inst.OpenDlg("Alliance/AllianceCityDlg", p, true, true, true);
                                            }
                                        }, true);
                                    }), true);
                                    para.tList.Add(para1);
                                }
                            }

                            if (location.K == PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                para.tList.Add(pair["teleport"]);
                            }
                            else
                            {
                                para.tList.Add(pair["crossbackteleport"]);
                            }

                            if (CanYouInviteTeleport())
                            {
                                para.tList.Add(pair["inviteTeleport"]);
                            }

                            if (location.K == PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                para.tList.Add(pair["occupyTile"]);
                            }
                        }
                        else
                        {
                            // Foreign world with the city elsewhere: the invasion teleport needs
                            // the activity to allow that kingdom. The beginner join option
                            // replaces the general other-kingdom teleport while
                            // CanBeginnerTeleport holds.
                            if (location.K != PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                if (ActivityManager.Intance.CanInvade(location.K))
                                {
                                    para.tList.Add(pair["crossteleport"]);
                                }
                                if (CanBeginnerTeleport == true)
                                {
                                    para.tList.Add(pair["joinKingdom"]);
                                }
                                else
                                {
                                    para.tList.Add(pair["teleportOtherKingdom"]);
                                }
                            }
                            else
                            {
                                // Reached when the tile is outside the home world but in the same
                                // kingdom as the player's city, so a plain teleport is offered.
                                para.tList.Add(pair["teleport"]);
                            }
                        }
                    }
                    break;
                // Mountain and water tiles always get the same two buttons, with no ownership or
                // kingdom checks.
                case TileType.Mountain:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_rock");

                        para.tList.Add(pair["teleport2Mountain"]);
                        para.tList.Add(pair["occupyMountain"]);
                    }
                    break;
                case TileType.Water:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_water");

                        para.tList.Add(pair["teleport2Water"]);
                        para.tList.Add(pair["occupyWater"]);
                    }
                    break;
                // Wonder trees follow the terrain rules, but the occupy option here is
                // occupyWonder, offered only when the city is in this home-world kingdom, and
                // there is no alliance placement button.
                case TileType.WonderTree:
                    {
                        if (location.K == PlayerData.inst.userData.world_id)
                        {
                            if (location.K == PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                para.tList.Add(pair["teleport"]);
                                para.tList.Add(pair["occupyWonder"]);
                            }
                            else
                            {
                                para.tList.Add(pair["crossbackteleport"]);
                            }

                            if (CanYouInviteTeleport())
                            {
                                para.tList.Add(pair["inviteTeleport"]);
                            }
                        }
                        else
                        {
                            if (location.K != PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                if (ActivityManager.Intance.CanInvade(location.K))
                                {
                                    para.tList.Add(pair["crossteleport"]);
                                }
                                if (CanBeginnerTeleport == true)
                                {
                                    para.tList.Add(pair["joinKingdom"]);
                                }
                                else
                                {
                                    para.tList.Add(pair["teleportOtherKingdom"]);
                                }
                            }
                            else
                            {
                                para.tList.Add(pair["teleport"]);
                            }
                        }
                        break;
                    }
				// Own city: profile, boost and enter. Any other city always gets a profile button.
				// Allies in the city's kingdom get reinforce or reinforcement details plus trade.
				// Non-allies in the home world or inside InHeitudi get scout, optional rally and
				// attack. Non-ally cities in another kingdom than the player's city get only the
				// profile button.
				case TileType.City:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_city");

                        if (tile.OwnerID == PlayerData.inst.uid)
                        {
                            para.tList.Add(pair["ownerProfile"]);
                            para.tList.Add(pair["ownerBoost"]);
                            para.tList.Add(pair["enter_city"]);
                        }
                        else
                        {
                            {
                                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(() =>
                                    {
                                        UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
                                        {
                                            uid = tile.OwnerID
                                        }, true, true, true);
                                    }), true);
                                para.tList.Add(para1);
                            }

                            if (tile.Location.K == PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                // The AllianceID > 0 guard keeps two alliance-less players, whose
                                // ids are both 0, from matching as allies.
                                if (tile.AllianceID > 0 && tile.AllianceID == PlayerData.inst.allianceId)
                                {
                                    if (!Utils.IsPlayerReinforcedBySelf(tile.OwnerID))
                                    {
                                        para.tList.Add(pair["allyReinforce"]);
                                    }
                                    else
                                    {
                                        // Shown instead of reinforce when the player already
                                        // reinforces this city. It fetches the reinforcement list
                                        // and reads troops_amount and capacity under
                                        // capacity_info. Either value stays 0 when missing or
                                        // unparsable, and the popup opens anyway.
                                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_troop_details", "id_reinforcement_details", new EventDelegate(() =>
                                            {
                                                var ht = new Hashtable();
                                                ht["uid"] = PlayerData.inst.uid;
                                                ht["opp_uid"] = tile.OwnerID;
                                                MessageHub.inst.GetPortByAction("PVP:getReinforceList").SendRequest(ht, (_ret, _orgData) =>
                                                    {
                                                        if (_ret)
                                                        {
                                                            var detailInfo = _orgData as Hashtable;
                                                            long capacity = 0;
                                                            long troopCount = 0;
                                                            if (detailInfo.ContainsKey("capacity_info"))
                                                            {
                                                                detailInfo = detailInfo["capacity_info"] as Hashtable;
                                                                if (null != detailInfo)
                                                                {
                                                                    if (detailInfo.ContainsKey("troops_amount"))
                                                                    {
                                                                        long.TryParse(detailInfo["troops_amount"].ToString(), out troopCount);
                                                                    }
                                                                    if (detailInfo.ContainsKey("capacity"))
                                                                    {
                                                                        long.TryParse(detailInfo["capacity"].ToString(), out capacity);
                                                                    }
                                                                }
                                                            }
                                                            UIManager.inst.OpenPopup("Wonder/KingdomWarMarchPopup", new KingdomWarMarchPopup.Parameter() {
                                                                titleKey = "id_uppercase_reinforcement_details",
                                                                tileData = tile,
                                                                troopCapacity = capacity,
                                                                troopCount = troopCount,
                                                            });
                                                        }
                                                    }, true);
                                            }), true);
                                        para.tList.Add(para1);
                                    }
									
                                    para.tList.Add(pair["allyTradeKingdom"]);
                                }
                                else if (tile.Location.K == PlayerData.inst.userData.world_id || InHeitudi(tile.Location))
                                {
                                	para.tList.Add(pair["enemyScout"]);

                                    int lv = 0;
                                    var data = DBManager.inst.DB_City.Get(tile.CityID);
                                    if (null != data)
                                    {
                                        lv = data.buildings.level_stronghold;
                                    }
                                    // Example: with the config at 10, an alliance-less city at
                                    // stronghold level 7 hides the rally button, while level 10,
                                    // or any city in an alliance, shows it. A city with no DB row
                                    // counts as level 0.
                                    int minLv = (int)ConfigManager.inst.DB_GameConfig.GetData("no_alliance_be_rally_target_min_level").Value;
                                    bool hide_rally_btn = tile.AllianceID == 0 && (lv < minLv);
                                    if (!hide_rally_btn)
                                    {
                                        para.tList.Add(pair["enemyRally"]);
                                    }

                                    para.tList.Add(pair["enemyAttack"]);
                                }
                            }
                        }

                        // IsLocalKing depends on the viewer, not the tile's owner. A king
                        // therefore sees the titles and allocation buttons on every city in their
                        // home world, including their own.
                        bool isLocalKing = IsLocalKing(tile);
                        if (isLocalKing)
                        {
                            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_officical_position", "id_titles", new EventDelegate(() =>
                                {
                                    Utils.ShowKingdomTitleDetail(tile.Location.K, tile.OwnerID);
                                }), true);
                            para.tList.Add(para1);

                            var para2 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_allot_res", "id_allocate", new EventDelegate(() =>
                                {
                                    UIManager.inst.OpenDlg("Wonder/KingAllotResDlg", new KingdomAllotResDlg.Parameter { playerId = tile.OwnerID }, true, true, true);
                                }), true);
                            para.tList.Add(para2);
                        }
                    }
                    break;
                // Own camp: info and recall. Anyone else's camp gets a profile button, and
                // non-allies in the home world or inside InHeitudi also get scout and attack.
                case TileType.Camp:
                    {
                        if (tile.OwnerID == PlayerData.inst.uid)
                        {
                            para.tList.Add(pair["encampInfo"]);
                            para.tList.Add(pair["encampRecall"]);
                        }
                        else
                        {
                            {
                                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(() =>
                                    {
                                        UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
                                        {
                                            uid = tile.OwnerID
                                        }, true, true, true);
                                    }), true);
                                para.tList.Add(para1);
                            }

                            // Same ally test as for cities. Allied camps get only the profile
                            // button.
                            if (!(tile.AllianceID > 0 && tile.AllianceID == PlayerData.inst.allianceId))
                            {
                                if (tile.Location.K == PlayerData.inst.userData.world_id || InHeitudi(tile.Location))
                                {
                                    para.tList.Add(pair["enemyEncampScout"]);
                                    para.tList.Add(pair["enemyEncampAttack"]);
                                }
                            }
                        }
                    }
                    break;
                // Only encounters with a ResourceId above 0 get a sound and the detail dialog. The
                // circle still opens after break, with no buttons added by this case.
                case TileType.Encounter:
                    {
                        // A sound plays only when the encounter config row exists and its type
                        // matches one of the six listed. The dialog opens either way.
                        if (tile.ResourceId > 0)
                        {
                            var data = ConfigManager.inst.DB_WorldEncount.GetData(tile.ResourceId);
                            if (data != null)
                            {
                                switch (data.type)
                                {
                                    case "cyclops":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_cyclops", false);
                                        }
                                        break;
                                    case "dragon":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_dragon", false);
                                        }
                                        break;
                                    case "goblin":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_goblin", false);
                                        }
                                        break;
                                    case "lizard":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_lizard", false);
                                        }
                                        break;
                                    case "dog":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_dog", false);
                                        }
                                        break;
                                    case "wolf":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_wolf", false);
                                        }
                                        break;
                                }
                            }

                            UIManager.inst.OpenDlg("PVEMonsterDetailDialog"
                                , new PVEMonsterDetailDialog.Parameter() { coordinate = tile.Location }
                                , true, true, true);
                        }
                    }
                    break;
				// Foreign players outside InHeitudi only get info. Otherwise, a city below the
				// type's unlock level gets a toast and no buttons. At or above it, buttons follow
				// the tile's kingdom and owner: another kingdom gets info, own tile info and
				// recall, empty tile info and gather, an ally's tile profile and info, and an
				// enemy's tile profile, scout, info and attack.
				case TileType.Resource1:
				case TileType.Resource2:
				case TileType.Resource3:
                case TileType.Resource4:
    				{
    					if (IsForeigner() && !InHeitudi(location))
    					{
    						para.tList.Add(pair["resTileInfo"]);
    					}
    					else
    					{
                            // The stronghold level is compared with the unlock level for the
                            // tile's resource type. Example: food unlock 10 and stronghold 8 shows
                            // the toast with 10 filled in as parameter 1. Stronghold 10 passes.
                            int current_level = CityManager.inst.mStronghold.mLevel;
                            int unlock_level = 0;
                            if (tile.TileType == TileType.Resource1)
                            {
                                unlock_level = (int)ConfigManager.inst.DB_GameConfig.GetData("stronghold_level_unlock_food").Value;
                            }
                            else if (tile.TileType == TileType.Resource2)
                            {
                                unlock_level = (int)ConfigManager.inst.DB_GameConfig.GetData("stronghold_level_unlock_wood").Value;
                            }
                            else if (tile.TileType == TileType.Resource3)
                            {
                                unlock_level = (int)ConfigManager.inst.DB_GameConfig.GetData("stronghold_level_unlock_ore").Value;
                            }
                            else if (tile.TileType == TileType.Resource4)
                            {
                                unlock_level = (int)ConfigManager.inst.DB_GameConfig.GetData("stronghold_level_unlock_silver").Value;
                            }

                            if (current_level < unlock_level)
                            {
                                Dictionary<string, string> param = new Dictionary<string, string>();
                                param["1"] = unlock_level.ToString();
                                string msg = I2.Loc.ScriptLocalization.GetWithPara("toast_resource_not_available_gather_description", param, true);
                                UIManager.inst.toast.Show(msg, null, 4.0f, true);
                            }
                            else
                            {
                                // Tiles outside the city's kingdom only offer info. The ownership
                                // branches below apply only in the player's own kingdom.
                                if (tile.Location.K != PlayerData.inst.playerCityData.cityLocation.K)
                                {
                                    para.tList.Add(pair["resTileInfo"]);
                                }
                                else if (tile.OwnerID == PlayerData.inst.uid)
                                {
                                    para.tList.Add(pair["resTileInfo"]);
                                    para.tList.Add(pair["troopcallback"]);
                                }
                                else if (tile.OwnerID == 0)
                                {
                                    para.tList.Add(pair["resTileInfo"]);
                                    para.tList.Add(pair["gatherresource"]);
                                }
                                else if (tile.AllianceID > 0 && tile.AllianceID == PlayerData.inst.allianceId)
                                {
                                    {
                                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(() =>
                                            {
                                                UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
                                                {
                                                    uid = tile.OwnerID
                                                }, true, true, true);
                                            }), true);
                                        para.tList.Add(para1);
                                    }
                                    para.tList.Add(pair["resTileInfo"]);
                                }
                                else
                                {
                                    {
                                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(() =>
                                            {
                                                UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
                                                {
                                                    uid = tile.OwnerID
                                                }, true, true, true);
                                            }), true);
                                        para.tList.Add(para1);
                                    }

                                    para.tList.Add(pair["enemyScout"]);
                                    para.tList.Add(pair["resTileInfo"]);
                                    para.tList.Add(pair["enemyAttack"]);
                                }
                            }
    					}
    				}
					break;
                // Same pattern as resource tiles without the unlock check: another kingdom gets
                // info, own digsite recall, empty digsite dig, an ally's digsite profile, and an
                // enemy's digsite scout and attack.
                case TileType.Digsite:
                    {
                        if (IsForeigner() && !InHeitudi(location))
                        {
                            para.tList.Add(pair["digsiteInfo"]);
                        }
                        else
                        {
                            if (tile.Location.K != PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                para.tList.Add(pair["digsiteInfo"]);
                            }
                            else if (tile.OwnerID == PlayerData.inst.uid)
                            {
                                para.tList.Add(pair["digsiteInfo"]);
                                para.tList.Add(pair["troopcallback"]);
                            }
                            else if (tile.OwnerID == 0)
                            {
                                para.tList.Add(pair["digsiteInfo"]);
                                para.tList.Add(pair["dig"]);
                            }
                            else if (tile.AllianceID > 0 && tile.AllianceID == PlayerData.inst.allianceId)
                            {
                                {
                                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(() =>
                                        {
                                            UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
                                            {
                                                uid = tile.OwnerID
                                            }, true, true, true);
                                        }), true);
                                    para.tList.Add(para1);
                                }
                                para.tList.Add(pair["digsiteInfo"]);
                            }
                            else
                            {
                                {
                                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_profile", "kingdom_city_player_profile", new EventDelegate(() =>
                                        {
                                            UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
                                            {
                                                uid = tile.OwnerID
                                            }, true, true, true);
                                        }), true);
                                    para.tList.Add(para1);
                                }
                                para.tList.Add(pair["enemyScout"]);
                                para.tList.Add(pair["digsiteInfo"]);
                                para.tList.Add(pair["enemyAttack"]);
                            }
                        }
                    }
                    break;
                // GvE camps always offer info. Fallen knight and attack appear only in the city's
                // kingdom, and only when the player is not a foreigner outside InHeitudi.
                case TileType.GveCamp:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_gve_camp_click");

                        if (IsForeigner() && !InHeitudi(location))
                        {
                            para.tList.Add(pair["gveCampInfo"]);
                        }
                        else
                        {
                            if (tile.Location.K != PlayerData.inst.playerCityData.cityLocation.K)
                            {
                                para.tList.Add(pair["gveCampInfo"]);
                            }
                            else
                            {
                                para.tList.Add(pair["gveCampInfo"]);
                                para.tList.Add(pair["gveFallenKnight"]);
                                para.tList.Add(pair["gveCampAttack"]);
                            }
                        }
                    }
                    break;
                // The alliance building types each play their sound and hand button building to a
                // helper. A helper that returns early still lets the circle open after break.
                case TileType.AllianceFortress:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_alliance_fort");

                        GenerateAllianceFortressCircleButtons(tile, para, pair);
                    }
                    break;
                case TileType.AllianceWarehouse:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_city_click_storehouse");

                        GenerateAllianceWarehouseCircleButtons(tile, para, pair);
                    }
                    break;
                case TileType.AllianceSuperMine:
                    {
                        GenerateAllianceSuperMineCircleButtons(tile, para, pair);
                    }
                    break;
                case TileType.AlliancePortal:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_alliance_portal");

                        GenerateAlliancePortalCircleButtons(tile, para, pair);
                    }
                    break;
                case TileType.AllianceHospital:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_city_click_hospital");

                        GenerateHospitalCircleButtons(tile, para, pair);
                    }
                    break;
                case TileType.AllianceTemple:
                    {
                        AudioManager.Instance.StopAndPlaySound("sfx_kingdom_map_click_alliance_altar");

                        GenerateAllianceTempleCircleButtons(tile, para, pair);
                    }
                    break;
                // The sound needs both the tile's boss data and its config row with a matching
                // type. The detail dialog opens regardless of either, and the circle opens
                // afterwards.
                case TileType.WorldBoss:
                    {
                        var tileWorldBossData = tile.WorldBossData;
                        if (tileWorldBossData != null)
                        {
                            var worldBossStaticInfo = ConfigManager.inst.DB_WorldBoss.GetData(tileWorldBossData.configId);
                            if (worldBossStaticInfo != null)
                            {
                                switch (worldBossStaticInfo.Type)
                                {
                                    case "vampire":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_event_vampire", false);
                                        }
                                        break;
                                    case "nian":
                                        {
                                            AudioManager.Instance.PlaySound("sfx_monster_click_event_cny", false);
                                        }
                                        break;
                                }
                            }
                        }

                        var parameter = new WorldBossDetaillDlg.Parameter();
                        parameter.coordinate = tile.Location;
                        UIManager.inst.OpenDlg("WorldBossDetaillDlg", parameter, true, true, true);
                    }
                    break;
                case TileType.Wonder:
                    {
                        GenerateWonderCircleButtons(tile, para, pair);
                    }
                    break;
                case TileType.WonderTower:
                    {
                        GenerateWonderTowerCircleButtons(tile, para, pair);
                    }
                    break;
				// Unlisted tile types return here. The tile stays selected and highlighted, but no
				// circle opens.
				default:
					return;
			}
			
			// The circle opens at the anchor node with every button collected above.
			UIManager.inst.OpenKingdomTouchCircle(m_CircleNode.transform);
        }
	}

    /// <summary>
    /// Builds fortress buttons. A details button always comes first when the fortress record
    /// exists. Players outside the tile's world stop there. In the city's kingdom, the player's own
    /// fortress gets buttons by state and owner, and another alliance's fortress gets scout, rally,
    /// attack, demolish or recall depending on troops and who holds it. Outside the city's kingdom
    /// only details appear.
    /// </summary>
    private void GenerateAllianceFortressCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
        var afd = DBManager.inst.DB_AllianceFortress.GetDataByCoordinate(tile.Location);
        if (afd != null)
        {
            {
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                    {
                        UIManager.inst.OpenDlg("Alliance/AllianceFortressDetailDlg", new AllianceFortressDetailDlg.Parameter()
                        {
                            cor = tile.Location,
                            allianceFrotressData = afd,
                        }, true, true, true);
                    }), true);
                para.tList.Add(para1);
            }

            // A foreigner, or a tile outside the current world, gets the details button only.
            if (IsForeigner() || tile.Location.K != PlayerData.inst.userData.current_world_id)
            {
                return;
            }

            if (tile.Location.K == PlayerData.inst.playerCityData.cityLocation.K)
            {
                if (afd.allianceId == PlayerData.inst.allianceId)
                {
                    var cfg = ConfigManager.inst.DB_AllianceBuildings.Get(afd.ConfigId);
                    // The feature-view button appears only when the building's config type is
                    // FORTRESS, since this helper also serves other buildings on fortress tiles.
                    if (cfg != null && (AllianceBuildingType)cfg.type == AllianceBuildingType.FORTRESS)
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_info", "id_view_features", new EventDelegate(() =>
                            {
                                var p = new AllianceFortressViewPopup.Parameter();
                                p.allianceId = tile.AllianceID;
                                UIManager.inst.OpenPopup("Alliance/AllianceFortViewFunction", p);
                            }), true);
                        para.tList.Add(para1);
                    }

                    // No alliance holds it: state decides the button. Full durability is checked
                    // first, so a fortress at full durability shows guard even if its state string
                    // is repairing or broken.
                    if (afd.OwnerAllianceID == 0)
                    {
                        if (AllianceBuildUtils.IsFullDurability(afd))
                        {
                            para.tList.Add(pair["guardfortress"]);
                        }
                        else if ("building" == afd.State || "unComplete" == afd.State)
                        {
                            para.tList.Add(pair["buildfortress"]);
                        }
                        else if ("repairing" == afd.State || "broken" == afd.State)
                        {
                            para.tList.Add(pair["repairfortress"]);
                        }
                        else if ("demolishing" == afd.State)
                        {
                            para.tList.Add(pair["enemyRally"]);
                            para.tList.Add(pair["enemyAttack"]);
                        }
                    }
                    else if (afd.allianceId == afd.OwnerAllianceID)
                    {
                        if ("unComplete" == afd.State)
                        {
                            para.tList.Add(pair["buildfortress"]);
                        }
                        else if (AllianceBuildUtils.IsFullDurability(afd))
                        {
                            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_guard", "id_garrison", new EventDelegate(() =>
                                {
                                    PVPSystem.inst.ReinforceCurTile();
                                }), true);
                            para.tList.Add(para1);
                        }
                        else if (afd.IsComplete)
                        {
                            para.tList.Add(pair["repairfortress"]);
                        }
                        else
                        {
                            para.tList.Add(pair["buildfortress"]);
                        }

                        if (AllianceBuildUtils.HasMyTroop(afd))
                        {
                            para.tList.Add(pair["fortresstroopcallback"]);
                        }
                    }
                    else
                    {
                        para.tList.Add(pair["enemyRally"]);
                        para.tList.Add(pair["enemyAttack"]);
                    }
                }
                else
                {
                    // Another alliance's fortress: scout and rally are offered only while none of
                    // the player's troops are there.
                    if (!AllianceBuildUtils.HasMyTroop(afd))
                    {
                        para.tList.Add(pair["enemyScout"]);
                        para.tList.Add(pair["enemyRally"]);
                    }

                    // If the player's alliance holds this foreign fortress, the player either
                    // recalls their troop or gets demolish. Otherwise attack is offered while
                    // troops defend it, and demolish once it is empty.
                    if (PlayerData.inst.allianceId == afd.OwnerAllianceID)
                    {
                        if (AllianceBuildUtils.HasMyTroop(afd))
                        {
                            para.tList.Add(pair["fortresstroopcallback"]);
                        }
                        else
                        {
                            para.tList.Add(pair["demolishfortress"]);
                        }
                    }
                    else 
                    {
                        if (AllianceBuildUtils.HasTroop(afd))
                        {
                            para.tList.Add(pair["enemyAttack"]);
                        }
                        else
                        {
                            para.tList.Add(pair["demolishfortress"]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Own alliance and Complete: retrieve, details, close when resources are stored, and store.
    /// Own alliance and under construction: a toast when frozen, otherwise details, build and
    /// optional recall. Other alliances get a details box that can open their alliance page.
    /// </summary>
    private void GenerateAllianceWarehouseCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
        var awhd = tile.WareHouseData;
        if (awhd != null)
        {
            if (awhd.AllianceId == PlayerData.inst.allianceId)
            {
                if (awhd.CurrentState == AllianceWareHouseData.State.Complete)
                {
                    var data = awhd.getResourceDataByUserId(PlayerData.inst.uid);
                    // canfetch is read once when the menu is built and captured by the button. Its
                    // enabled state and its toast branch both use this snapshot, not live data.
                    bool canfetch = data.TotalWeight > 0;
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_retrive", "id_retrieve", new EventDelegate(() =>
                            {
                                if (canfetch)
                                {
                                    var p = new AllianceWarehouseDlg.Parameter();
                                    p.mode = AllianceWarehouseDlg.Mode.Takeback;
                                    p.buildingConfigId = awhd.ConfigId;
                                    UIManager.inst.OpenDlg("Alliance/AllianceStorehouse", p, true, true, true);
                                }
                                else
                                {
                                    UIManager.inst.toast.Show(ScriptLocalization.Get("toast_alliance_storehouse_no_resources", true), null, 4f, true);
                                }
                            }), canfetch, "toast_alliance_storehouse_no_resources", null, null);
                        para.tList.Add(para1);
                    }

                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                            {
                                var ht = new Hashtable();
                                ht["alliance_id"] = awhd.AllianceId;
                                MessageHub.inst.GetPortByAction("Alliance:getAllianceMemberInfo").SendRequest(ht, (_ret, _data) =>
                                    {
                                        if (_ret)
                                        {
                                            var p = new AllianceWarehouseDetailDlg.Parameter();
                                            p.warehouesConfigId = awhd.ConfigId;
                                            UIManager.inst.OpenDlg("Alliance/AllianceWarehouseDetailDlg", p, true, true, true);
                                        }
                                    }, true);
                            }), true);
                        para.tList.Add(para1);
                    }

                    {
                        // The close button appears only while the warehouse holds resources. It is
                        // enabled only for R5 members and shows the leader-only notice otherwise.
                        if (awhd.Resource.Count > 0)
                        {
                            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_building_retract", "id_building_close", new EventDelegate(() =>
                                {
                                    // Closing is allowed only when one of the four probe tiles
                                    // lies in a zone border of the player's alliance and that
                                    // border's fortress is not under attack. Otherwise a
                                    // cannot-close box appears.
                                    var ret = GetWareHouseAndHospitalZoneBorder(awhd.Location);
                                    bool canClose = (ret != null) && !Utils.IsSomeoneAttackingMyFortress(ret.FortressID);
                                    if (canClose)
                                    {
                                        var recycleCoinData = ConfigManager.inst.DB_GameConfig.GetData("alliance_building_recycle_fund");
                                        var parameter = new MessageBoxWith2Buttons.Parameter();
                                        parameter.title = Utils.XLAT("alliance_building_relocate_title");
                                        parameter.content = string.Format(Utils.XLAT("alliance_building_close_storehouse_confirm_description"), recycleCoinData.ValueInt);
                                        parameter.yes = Utils.XLAT("id_uppercase_cancel");
                                        parameter.no = Utils.XLAT("id_uppercase_confirm");
                                        parameter.yesCallback = () =>
                                        {
                                            var ht = new Hashtable();
                                            ht["building_id"] = tile.WareHouseData.WarehouseId;
                                            ht["tile_type"] = (int)tile.TileType;
                                            MessageHub.inst.GetPortByAction("map:removeAllianceBuilding").SendRequest(ht, null, true);
                                        };
                                        UIManager.inst.OpenPopup("MessageBoxWith2Buttons", parameter);
                                    }
                                    else
                                    {
                                        var parameter = new MessageBoxWith1Button.Parameter();
                                        parameter.Title = Utils.XLAT("alliance_building_cannot_close_title");
                                        parameter.Content = Utils.XLAT("alliance_building_cannot_close_description");
                                        parameter.Okay = Utils.XLAT("id_uppercase_confirm");
                                        UIManager.inst.OpenPopup("MessageBoxWith1Button", parameter);
                                    }
                                }), Utils.IsR5Member(), "alliance_notice_leader_only_description", null, null);
                            para.tList.Add(para1);
                        }
                    }

                    {
                        // Store is disabled while any of the player's marches is a trade_warehouse
                        // march. The list is scanned once when the menu is built.
                        bool canstore = true;
                        {
                            var lst = DBManager.inst.DB_March.GetMarchListByUserId(PlayerData.inst.uid);
                            foreach (var p in lst)
                            {
                                if (MarchData.MarchType.trade_warehouse == p.type)
                                {
                                    canstore = false;
                                    break;
                                }
                            }
                        }
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_store_resources", "id_store", new EventDelegate(() =>
                            {
                                if (canstore)
                                {
                                    var p = new AllianceWarehouseDlg.Parameter();
                                    p.mode = AllianceWarehouseDlg.Mode.Store;
                                    p.buildingConfigId = awhd.ConfigId;
                                    UIManager.inst.OpenDlg("Alliance/AllianceStorehouse", p, true, true, true);
                                }
                            }), canstore, "toast_alliance_storehouse_already_marching", null, null);
                        para.tList.Add(para1);
                    }
                }
                else
                {
                    // A frozen warehouse under construction only shows a toast and adds no
                    // buttons. The circle still opens afterwards.
                    if (awhd.CurrentState == AllianceWareHouseData.State.Freeze)
                    {
                        UIManager.inst.toast.Show(ScriptLocalization.Get("toast_alliance_storehouse_defense_too_low", true), null, 4f, true);
                        return;
                    }

                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                        {
                            var allianceBuildingType = TileType.AllianceWarehouse;
                            AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, allianceBuildingType, () =>
                            {
                                var p = new AllianceBuildingConstructDetailDlg.Parameter();
                                p.type = allianceBuildingType;
                                p.cor = tile.Location;
                                UIManager.inst.OpenDlg("Alliance/AllianceBuildingConstructDetailDlg", p, true, true, true);
                            });
                        }), true);
                    para.tList.Add(para1);

                    // Under construction, the shared build button is offered next to details, and
                    // recall is added when the player has a troop in the building.
                    para.tList.Add(pair["buildfortress"]);

                    bool hasMyTroop = awhd.Troops.ContainsKey(PlayerData.inst.uid);
                    if (hasMyTroop)
                    {
                        para.tList.Add(pair["fortresstroopcallback"]);
                    }
                }
            }
            else
            {
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                        {
                            var title = ScriptLocalization.Get("alliance_storehouse_title", true);
                            var description = ScriptLocalization.Get("alliance_storehouse_function_description", true);
                            var left = ScriptLocalization.Get("id_uppercase_alliance_info", true);
                            UIManager.inst.ShowConfirmationBox(
                                title,
                                description,
                                left,
                                string.Empty,
                                ChooseConfirmationBox.ButtonState.OK_CENTER,
                                () =>
                                {
                                    var ht = new Hashtable();
                                    ht["alliance_id"] = awhd.AllianceId;
                                    MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(ht, (_ret, _orgData) =>
                                        {
                                            if (_ret)
                                            {
                                                var p = new AllianceJoinAndApplyDialog.Parameter();
                                                p.allianceData = DBManager.inst.DB_Alliance.Get(awhd.AllianceId);
                                                // justView is true for any player who already has an
                                                // alliance, and false for players without one.
                                                p.justView = PlayerData.inst.allianceId > 0;
                                                UIManager.inst.OpenDlg("Alliance/AllianceJoinAndApplyDialog", p, true, true, true);
                                            }
                                        }, true);
                                },
                                null,
                                null
                            );
                        }), true);
                    para.tList.Add(para1);
                }
            }
        }
    }

    /// <summary>
    /// Sets the title and sound from the building type. Own alliance and COMPLETE: details, plus
    /// recall or gather. Own alliance and under construction: a toast when frozen, otherwise
    /// details, build and optional recall. Other alliances get a details box titled by the type,
    /// which stays empty for types not listed.
    /// </summary>
    private void GenerateAllianceSuperMineCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
        var asmd = tile.SuperMineData;
        if (asmd != null)
        {
            var title = string.Empty;
            switch ((AllianceBuildingType)asmd.BuildingType)
            {
                case AllianceBuildingType.FARM:
                    {
                        title = Utils.XLAT("alliance_resource_building_food_title");
                        AudioManager.Instance.StopAndPlaySound("sfx_rural_click_farm");
                    }
                    break;
                case AllianceBuildingType.SAWMIL:
                    {
                        title = Utils.XLAT("alliance_resource_building_wood_title");
                        AudioManager.Instance.StopAndPlaySound("sfx_rural_click_sawmill");
                    }
                    break;
                case AllianceBuildingType.MINE:
                    {
                        title = Utils.XLAT("alliance_resource_building_ore_title");
                        AudioManager.Instance.StopAndPlaySound("sfx_rural_click_mine");
                    }
                    break;
                case AllianceBuildingType.HOUSE:
                    {
                        title = Utils.XLAT("alliance_resource_building_silver_title");
                        AudioManager.Instance.StopAndPlaySound("sfx_rural_click_house");
                    }
                    break;
            }

            if (asmd.AllianceId == PlayerData.inst.allianceId)
            {
                if (asmd.CurrentState == AllianceSuperMineData.State.COMPLETE)
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                                    {
                                        var parameter = new AllianceBuildingGatherDetailDlg.Parameter();
                                        parameter.buildingConfigId = asmd.ConfigId;
                                        parameter.cor = tile.Location;
                                        AllianceBuildUtils.LoadAllianceBuildingInfo(tile.Location, TileType.AllianceSuperMine, () =>
                            {
                                UIManager.inst.OpenDlg("Alliance/AllianceBuildingGatherDetailDlg", parameter, true, true, true);
                            });
                                    }), true);
                    para.tList.Add(para1);

                    // The march list is fetched before the branch, but only the no-troop branch
                    // uses it.
                    bool hasMyTroop = asmd.Troops.ContainsKey(PlayerData.inst.uid);
                    var marchList = DBManager.inst.DB_March.GetMarchListByUserId(PlayerData.inst.uid);
                    if (hasMyTroop)
                    {
                        para.tList.Add(pair["fortresstroopcallback"]);
                    }
                    else
                    {
                        // Gather appears only when the player has no troop here and no march aimed
                        // at any alliance super mine tile. A null march list adds no gather
                        // button.
                        if (marchList != null)
                        {
                            var myMarch = marchList.Find((x) => 
                            {
                                return PVPMapData.Instance.GetReferenceAt(x.targetLocation) != null && 
                                       PVPMapData.Instance.GetReferenceAt(x.targetLocation).TileType == TileType.AllianceSuperMine;
                            });
                            if (myMarch == null)
                            {
                                para.tList.Add(pair["gatherSuperMine"]);
                            }
                        }
                    }

                }
                else
                {
                    // A frozen mine under construction shows the same low-defence toast as the
                    // warehouse and adds no further buttons.
                    if (asmd.CurrentState == AllianceSuperMineData.State.FREEZE)
                    {
                        UIManager.inst.toast.Show(ScriptLocalization.Get("toast_alliance_storehouse_defense_too_low", true), null, 4f, true);
                        return;
                    }
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                                    {
                                        AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, TileType.AllianceSuperMine, new Action(() =>
                                {
                                    var dataParam = new AllianceBuildingConstructDetailDlg.Parameter();
                                    dataParam.type = TileType.AllianceSuperMine;
                                    dataParam.cor = tile.Location;
                                    UIManager.inst.OpenDlg("Alliance/AllianceBuildingConstructDetailDlg", dataParam, true, true, true);
                                }));
                                    }), true);
                    para.tList.Add(para1);

                    para.tList.Add(pair["buildfortress"]);

                    bool hasMyTroop = asmd.Troops.ContainsKey(PlayerData.inst.uid);
                    if (hasMyTroop)
                    {
                        para.tList.Add(pair["fortresstroopcallback"]);
                    }
                }
            }
            else
            {
                {
                    // The title captured here is the one chosen by the switch above, so an
                    // unlisted building type shows an empty title.
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                    {
                        var description = Utils.XLAT("alliance_resource_building_tip");
                        var left = Utils.XLAT("id_uppercase_alliance_info");
                        UIManager.inst.ShowConfirmationBox(
                            title,
                            description,
                            left,
                            string.Empty,
                            ChooseConfirmationBox.ButtonState.OK_CENTER,
                            () =>
                            {
                                var ht = new Hashtable();
                                ht["alliance_id"] = asmd.AllianceId;
                                MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(ht, (_ret, _orgData) =>
                                {
                                    if (_ret)
                                    {
                                        var p = new AllianceJoinAndApplyDialog.Parameter();
                                        p.allianceData = DBManager.inst.DB_Alliance.Get(asmd.AllianceId);
                                        p.justView = PlayerData.inst.allianceId > 0;
                                        UIManager.inst.OpenDlg("Alliance/AllianceJoinAndApplyDialog", p, true, true, true);
                                    }
                                }, true);
                            },
                            null,
                            null
                        );
                    }), true);
                    para.tList.Add(para1);
                }
            }
        }
    }

    /// <summary>
    /// Portals of the player's alliance always get history and info. A completed portal adds boss
    /// rally or the open button. Otherwise it adds details, build and optional recall. Other
    /// alliances' portals get a features box leading to their alliance page.
    /// </summary>
    private void GenerateAlliancePortalCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
        var apd = tile.PortalData;
        if (apd != null)
        {
            if (apd.AllianceId == PlayerData.inst.allianceId)
            {
                // This only sends a request with a callback. The summon-state read below runs
                // straight after, without waiting for that callback.
                UpdateAllianceBossData();
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_portal_history", "id_portal_history", new EventDelegate(() =>
                      {
                          UIManager.inst.OpenPopup("Alliance/AllianceBossHistoryPopup", null);
                      }), true);
                    para.tList.Add(para1);
                }
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_description", "kingdom_resource_info", new EventDelegate(() =>
                      {
                          UIManager.inst.OpenPopup("Alliance/AlliancePortalInfoPopup", null);
                      }), true);
                    para.tList.Add(para1);
                }

                if (apd.CurrentState == AlliancePortalData.State.COMPLETE)
                {
                    var bossSummonState = AllianceBuildUtils.GetAlliancePortalBossSummonState();
                    if (bossSummonState == AlliancePortalData.BossSummonState.ACTIVATED_TO_RALLY)
                    {
                        para.tList.Add(pair["enemyAllianceBossRally"]);
                    }
                    else
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_alliance_boss_trial", "id_open", new EventDelegate(() =>
                          {
                              // bossSummonState is captured when the menu is built. When the boss
                              // cannot yet be activated, the energy check decides. Example: with
                              // max energy 100, energy 100 opens the trial list and 99 opens the
                              // donate popup.
                              if (bossSummonState == AlliancePortalData.BossSummonState.CAN_ACTIVATE)
                              {
                                  UIManager.inst.OpenDlg("Alliance/AllianceBossTrialListDlg", null, true, true, true);
                              }
                              else
                              {
                                  // The energy cap is read from game config each time the button
                                  // is pressed, while the portal's energy comes from the portal
                                  // data captured with the menu.
                                  int donateMaxEnergy = ConfigManager.inst.DB_GameConfig.GetData("alliance_boss_donate_energy_max").ValueInt;
                                  if (apd.CurrentEnergy >= donateMaxEnergy)
                                  {
                                      UIManager.inst.OpenDlg("Alliance/AllianceBossTrialListDlg", null, true, true, true);
                                  }
                                  else
                                  {
                                      UIManager.inst.OpenPopup("Alliance/AllianceBossDonatePopup", null);
                                  }
                              }
                          }), true);
                        para.tList.Add(para1);
                    }
                }
                else
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                        {
                            AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, TileType.AlliancePortal, new Action(() =>
                            {
                                var dataParam = new AllianceBuildingConstructDetailDlg.Parameter();
                                dataParam.type = TileType.AlliancePortal;
                                dataParam.cor = tile.Location;
                                UIManager.inst.OpenDlg("Alliance/AllianceBuildingConstructDetailDlg", dataParam, true, true, true);
                            }));
                        }), true);
                    para.tList.Add(para1);
                    para.tList.Add(pair["buildfortress"]);

                    bool hasMyTroop = apd.Troops.ContainsKey(PlayerData.inst.uid);
                    if (hasMyTroop)
                    {
                        para.tList.Add(pair["fortresstroopcallback"]);
                    }
                }
            }
            else
            {
                {
                    // Uses the view-features label rather than view-details, unlike the equivalent
                    // buttons for warehouses and super mines.
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_features", new EventDelegate(() =>
                        {
                            var title = Utils.XLAT("alliance_portal_uppercase_name");
                            var description = Utils.XLAT("alliance_portal_description");
                            var left = Utils.XLAT("id_uppercase_alliance_info");
                            UIManager.inst.ShowConfirmationBox(
                                title,
                                description,
                                left,
                                string.Empty,
                                ChooseConfirmationBox.ButtonState.OK_CENTER,
                                () =>
                                {
                                    var ht = new Hashtable();
                                    ht["alliance_id"] = apd.AllianceId;
                                    MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(ht, (_ret, _orgData) =>
                                        {
                                            if (_ret)
                                            {
                                                var p = new AllianceJoinAndApplyDialog.Parameter();
                                                p.allianceData = DBManager.inst.DB_Alliance.Get(apd.AllianceId);
                                                p.justView = PlayerData.inst.allianceId > 0;
                                                UIManager.inst.OpenDlg("Alliance/AllianceJoinAndApplyDialog", p, true, true, true);
                                            }
                                        }, true);
                                },
                                null,
                                null
                            );
                        }), true);
                    para.tList.Add(para1);
                }
            }
        }
    }

    /// <summary>
    /// Probes the main point and three neighbours in a fixed order and returns the first zone
    /// border of the player's alliance that contains one of them, or null. Example: main (K, 10,
    /// 20) checks (10, 20), (9, 21), (11, 21), then (10, 22).
    /// </summary>
    private DB.ZoneBorderData GetWareHouseAndHospitalZoneBorder(Coordinate mainPoint)
    {
        Coordinate pos0 = mainPoint;
        Coordinate pos1 = new Coordinate(mainPoint.K, mainPoint.X - 1, mainPoint.Y + 1);
        Coordinate pos2 = new Coordinate(mainPoint.K, mainPoint.X + 1, mainPoint.Y + 1);
        Coordinate pos3 = new Coordinate(mainPoint.K, mainPoint.X, mainPoint.Y + 2);

        var ret = Contains(pos0);
        if (ret != null)
        {
            return ret;
        }
        var ret1 = Contains(pos1);
        if (ret1 != null)
        {
            return ret1;
        }
        var ret2 = Contains(pos2);
        if (ret2 != null)
        {
            return ret2;
        }
        var ret3 = Contains(pos3);
        if (ret3 != null)
        {
            return ret3;
        }

        return null;
    }

    /// <summary>
    /// Scans the player's alliance zone borders in list order and returns the first one containing
    /// the location, or null when none does or the list is empty.
    /// </summary>
    private DB.ZoneBorderData Contains(Coordinate location)
    {
        List<DB.ZoneBorderData> list = DB.DBManager.inst.DB_ZoneBorder.GetZoneBordersByAllianceID(PlayerData.inst.allianceId);
        for (int i = 0; i < list.Count; ++i)
        {
            var item = list[i];
            if (item.Contains(location))
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Completed hospitals of the player's alliance get details, close when injured troops remain,
    /// and heal. Under construction they get details, build and optional recall. Other alliances'
    /// hospitals get a features box leading to their alliance page.
    /// </summary>
    private void GenerateHospitalCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
        var hospitalData = tile.HospitalData;
        if (hospitalData != null)
        {
            if (hospitalData.AllianceID == PlayerData.inst.allianceId)
            {
                if (AllianceHospitalData.State.COMPLETE == hospitalData.CurrentState)
                {
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                            {
                                var ht = new Hashtable();
                                ht["alliance_id"] = hospitalData.AllianceID;
                                MessageHub.inst.GetPortByAction("Alliance:getAllianceMemberInfo").SendRequest(ht, (_ret, _orgData) =>
                                    {
                                        if (_ret)
                                        {
                                            var param = new AllianceHospitalDetailDialog.Parameter();
                                            param.tileData = tile;
                                            param.hospitalData = hospitalData;
                                            UIManager.inst.OpenDlg("Alliance/AllianceHospitalDetailDialog", param, true, true, true);
                                        }
                                    }, true);
                            }), true);
                        para.tList.Add(para1);
                    }

                    {
                        // Close appears only while injured troops are inside. It follows the same
                        // zone border and fortress-attack check as the warehouse close button and
                        // is enabled only for R5 members.
                        if (hospitalData.InjuredTroops.Count > 0)
                        {
                            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_building_retract", "id_building_close", new EventDelegate(() =>
                                {
                                    var ret = GetWareHouseAndHospitalZoneBorder(hospitalData.Location);
                                    bool canClose = (ret != null) && !Utils.IsSomeoneAttackingMyFortress(ret.FortressID);
                                    if (canClose)
                                    {
                                        var recycleCoinData = ConfigManager.inst.DB_GameConfig.GetData("alliance_building_recycle_fund");
                                        var parameter = new MessageBoxWith2Buttons.Parameter();
                                        parameter.title = Utils.XLAT("alliance_building_relocate_title");
                                        parameter.content = string.Format(Utils.XLAT("alliance_building_close_hospital_confirm_description"), recycleCoinData.ValueInt);
                                        parameter.yes = Utils.XLAT("id_uppercase_cancel");
                                        parameter.no = Utils.XLAT("id_uppercase_confirm");
                                        parameter.yesCallback = () =>
                                        {
                                            var ht = new Hashtable();
                                            ht["building_id"] = tile.HospitalData.BuildingID;
                                            ht["tile_type"] = (int)tile.TileType;
                                            MessageHub.inst.GetPortByAction("map:removeAllianceBuilding").SendRequest(ht, null, true);
                                        };
                                        UIManager.inst.OpenPopup("MessageBoxWith2Buttons", parameter);
                                    }
                                    else
                                    {
                                        var parameter = new MessageBoxWith1Button.Parameter();
                                        parameter.Title = Utils.XLAT("alliance_building_cannot_close_title");
                                        parameter.Content = Utils.XLAT("alliance_building_cannot_close_description");
                                        parameter.Okay = Utils.XLAT("id_uppercase_confirm");
                                        UIManager.inst.OpenPopup("MessageBoxWith1Button", parameter);
                                    }
                                }), Utils.IsR5Member(), "alliance_notice_leader_only_description", null, null);
                            para.tList.Add(para1);
                        }
                    }
                   
                    {
                        // The heal button is added to every completed hospital of the player's
                        // alliance, with no further checks.
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_alliance_heal", "id_alliance_heal", new EventDelegate(() =>
                              {
                                  UIManager.inst.OpenDlg("Alliance/AllianceHospitalHealDlg", null, true, true, true);
                              }), true);
                        para.tList.Add(para1);
                    }
                }
                else
                {
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                              {                                  
                              	AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, TileType.AllianceHospital, new Action(() =>
                              	{
                                      var dataParam = new AllianceBuildingConstructDetailDlg.Parameter();
                                      dataParam.type = TileType.AllianceHospital;
                                      dataParam.cor = tile.Location;
                                      UIManager.inst.OpenDlg("Alliance/AllianceBuildingConstructDetailDlg", dataParam, true, true, true);
                              	}));
                              }), true);
                        para.tList.Add(para1);
                    }
                    para.tList.Add(pair["buildfortress"]);
                    // The recall test looks up the player's uid in the hospital's troop
                    // dictionary.
                    bool hasMyTroop = hospitalData.Troops.ContainsKey(PlayerData.inst.uid);
                    if (hasMyTroop)
                    {
                        para.tList.Add(pair["fortresstroopcallback"]);
                    }
                }
            }
            else
            {
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_features", new EventDelegate(() =>
                        {
                            var title = Utils.XLAT("alliance_hospital_uppercase_name");
                            var description = Utils.XLAT("alliance_hospital_features_description");
                            var left = Utils.XLAT("id_uppercase_alliance_info");
                            UIManager.inst.ShowConfirmationBox(
                                title,
                                description,
                                left,
                                string.Empty,
                                ChooseConfirmationBox.ButtonState.OK_CENTER,
                                () =>
                                {
                                    var ht = new Hashtable();
                                    ht["alliance_id"] = hospitalData.AllianceID;
                                    MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(ht, (_ret, _orgData) =>
                                        {
                                            if (_ret)
                                            {
                                                var p = new AllianceJoinAndApplyDialog.Parameter();
                                                p.allianceData = DBManager.inst.DB_Alliance.Get(hospitalData.AllianceID);
                                                p.justView = PlayerData.inst.allianceId > 0;
                                                UIManager.inst.OpenDlg("Alliance/AllianceJoinAndApplyDialog", p, true, true, true);
                                            }
                                        }, true);
                                },
                                null,
                                null
                            );
                        }), true);
                    para.tList.Add(para1);
                }
            }
        }
    }

    private void OpenHospitalBuildDlg()
    {
    }

    /// <summary>
    /// Temples of the player's alliance get construct details and build while unfinished. Once
    /// finished they get defend details, then, for local players only, spells, garrison, spell
    /// charge or state buttons. Recall comes last. Other alliances' temples get details and, for
    /// local players, scout, rally, attack, demolish or recall.
    /// </summary>
    private void GenerateAllianceTempleCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
        var afd = tile.TempleData;
        if (afd != null)
        {
            if (afd.allianceId == PlayerData.inst.allianceId)
            {
                // The state strings decide which details dialog opens: construct detail while
                // unfinished, defend detail otherwise.
                if ("unComplete" == afd.State || "building" == afd.State)
                {
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                                    {
                                        var allianceBuildingType = TileType.AllianceTemple;
                                        AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, allianceBuildingType, new Action(() =>
                            {
                                var dataParam = new AllianceBuildingConstructDetailDlg.Parameter();
                                dataParam.type = allianceBuildingType;
                                dataParam.cor = tile.Location;
                                UIManager.inst.OpenDlg("Alliance/AllianceBuildingConstructDetailDlg", dataParam, true, true, true);
                            }));
                                    }), true);
                        para.tList.Add(para1);
                    }
                    para.tList.Add(pair["buildfortress"]);
                }
                else
                {
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                                    {
                                        var allianceBuildingType = TileType.AllianceTemple;
                                        AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, allianceBuildingType, new Action(() =>
                            {
                                var dataParam = new AllianceBuildingDefendDetailDlg.Parameter();
                                dataParam.type = allianceBuildingType;
                                dataParam.cor = tile.Location;
                                UIManager.inst.OpenDlg("Alliance/AllianceBuildingDefendDetailDlg", dataParam, true, true, true);
                            }));
                                    }), true);
                        para.tList.Add(para1);
                    }

                    // Returning here also skips the recall check at the end of this branch for
                    // foreigners and players in another world.
                    if (IsForeigner() || tile.Location.K != PlayerData.inst.userData.current_world_id)
                    {
                        return;
                    }

                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_spell", "id_spells", new EventDelegate(() =>
                            {
                                UIManager.inst.OpenDlg("Alliance/AllianceTempleSkillDlg", null, true, true, true);
                            }), true);
                        para.tList.Add(para1);
                    }

                    // Full durability gives garrison, plus spell charge when a power-up skill is
                    // current. Other states fall through to the build, repair or combat buttons
                    // below.
                    if (AllianceBuildUtils.IsFullDurability(afd))
                    {
                        {
                            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_guard", "id_garrison", new EventDelegate(() =>
                                {
                                    PVPSystem.inst.ReinforceCurTile();
                                }), true);
                            para.tList.Add(para1);
                        }

                        var powerUpSkillBaseInfo = DBManager.inst.DB_AllianceMagic.GetCurrentPowerUpSkill();
                        if (powerUpSkillBaseInfo != null)
                        {
                            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_spell_charge", "id_spell_charge", new EventDelegate(() =>
                                {
                                    UIManager.inst.OpenPopup("Alliance/DragonAltarPowerUpPopup", null);
                                }), true);
                            para.tList.Add(para1);
                        }
                    }
                    else if ("building" == afd.State || "unComplete" == afd.State)
                    {
                        para.tList.Add(pair["buildfortress"]);
                    }
                    else if ("repairing" == afd.State || "broken" == afd.State)
                    {
                        para.tList.Add(pair["repairfortress"]);
                    }
                    else if ("demolishing" == afd.State)
                    {
                        para.tList.Add(pair["enemyRally"]);
                        para.tList.Add(pair["enemyAttack"]);
                    }
                }

                // Recall for the player's own troop is appended after the state buttons in both
                // the unfinished and finished cases.
                bool hasMyTroop = afd.Troops.ContainsKey(PlayerData.inst.uid);
                if (hasMyTroop)
                {
                    para.tList.Add(pair["fortresstroopcallback"]);
                }
            }
            else
            {
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_fort_view", "id_view_details", new EventDelegate(() =>
                                {
                                    var allianceBuildingType = TileType.AllianceTemple;
                                    AllianceBuildUtils.LoadAllianceBuildingMaxTroopCount(tile.Location, allianceBuildingType, new Action(() =>
                        {
                            var dataParam = new AllianceBuildingConstructDetailDlg.Parameter();
                            dataParam.type = allianceBuildingType;
                            dataParam.cor = tile.Location;
                            UIManager.inst.OpenDlg("Alliance/AllianceBuildingConstructDetailDlg", dataParam, true, true, true);
                        }));
                                }), true);
                    para.tList.Add(para1);
                }

                // Combat buttons are shown only to players in the tile's world who are not
                // foreigners.
                if (!(IsForeigner() || tile.Location.K != PlayerData.inst.userData.current_world_id))
                {
                    bool hasMyTroop = afd.Troops.ContainsKey(PlayerData.inst.uid);
                    if (!hasMyTroop)
                    {
                        para.tList.Add(pair["enemyScout"]);
                        para.tList.Add(pair["enemyRally"]);
                    }

                    // If the player's alliance holds this foreign temple, the player either
                    // recalls their troop or gets demolish. Otherwise attack is offered while
                    // troops defend it, and demolish once it is empty.
                    if (PlayerData.inst.allianceId == afd.OwnerAllianceID)
                    {
                        if (afd.Troops.ContainsKey(PlayerData.inst.uid))
                        {
                            para.tList.Add(pair["fortresstroopcallback"]);
                        }
                        else
                        {
                            para.tList.Add(pair["demolishfortress"]);
                        }
                    }
                    else 
                    {
                        if (AllianceBuildUtils.HasTroop(afd))
                        {
                            para.tList.Add(pair["enemyAttack"]);
                        }
                        else
                        {
                            para.tList.Add(pair["demolishfortress"]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the wonder click, then requires wonder data for the tile's kingdom. An unOpen wonder
    /// whose change time has passed adds nothing. Otherwise status is always added. In the fighting
    /// state the buttons depend on the player's city and alliance, and in the protected state
    /// titles, treasury and optional king settings are added.
    /// </summary>
    private void GenerateWonderCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
		AudioManager.Instance.PlaySound("sfx_kingdom_map_click_wonder", false);

		// Wonder data is keyed by kingdom id, so every wonder tile in one kingdom reads the same
		// record.
		var wd = DBManager.inst.DB_Wonder.Get(tile.Location.K);
		
        if (wd == null)
        {
            return;
        }
        // An unOpen wonder whose state-change time has already passed returns before adding any
        // button, even the status button.
        if(NetServerTime.inst.ServerTimestamp > wd.StateChangeTime && wd.State == "unOpen")
		{
			return;
		}
        {
            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_avalon_state", "id_throne_status", new EventDelegate(() =>
                {
                    var p = new WonderStatePopup.Parameter();
                    p.worldId = wd.WORLD_ID;
                    UIManager.inst.OpenPopup("Wonder/KingdomStatePopup", p);
                }), true);
            para.tList.Add(para1);
        }
        // States other than fighting and protected add only the status button.
        if ("fighting" == wd.State)
        {
            //自己不是本地域的人 无法对此处做任何操作
            DB.CityData cityData = DBManager.inst.DB_City.GetByUid(PlayerData.inst.uid);
            // While fighting, players whose city is in another kingdom see only the status button.
            if (cityData.cityLocation.K != tile.Location.K)
            {
                return;
            }
            // Players without an alliance get a single button that only shows a toast. The wording
            // differs depending on whether an alliance already holds the wonder.
            if (PlayerData.inst.allianceId == 0)
            {
                if (wd.OWNER_ALLIANCE_ID != 0)
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_city_player_attack", new EventDelegate(() =>
                        {
                            UIManager.inst.toast.Show(ScriptLocalization.Get("toast_throne_attack_need_alliance", true), null, 4f, false);
                        }), true);
                    para.tList.Add(para1);
                }
                else
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_tile_occupy", new EventDelegate(() =>
                        {
                            UIManager.inst.toast.Show(ScriptLocalization.Get("toast_throne_miniwonder_need_alliance", true), null, 4f, false);
                        }), true);
                    para.tList.Add(para1);
                }
            }
            else
            {
                // Held by the player's alliance: troop details, lord rally and reinforce. Unheld:
                // rally and occupy. Recall is added in both cases when the player has troops
                // inside. Wonders held by another alliance get scout, rally and attack.
                if (wd.OWNER_ALLIANCE_ID == PlayerData.inst.allianceId || wd.OWNER_ALLIANCE_ID == 0)
                {
                    if (wd.OWNER_ALLIANCE_ID != 0)
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_troop_details", "id_troop_details", new EventDelegate(() =>
                            {
                                WonderUtils.LoadWonderMaxTroopCount(wd.WORLD_ID, (capacity) =>
                                {
                                    UIManager.inst.OpenPopup("Wonder/KingdomWarMarchPopup", new KingdomWarMarchPopup.Parameter() { tileData = tile, troopCapacity = capacity });
                                });
                            }), true);
                        para.tList.Add(para1);
                        {
                            // This EventDelegate is built from a target and a method name. It
                            // calls RallyCurTile on PVPSystem.inst by name instead of through a
                            // lambda.
                            var para2 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_rally", "id_appointed_lords", new EventDelegate(PVPSystem.inst, "RallyCurTile"), true);
                            para.tList.Add(para2);
                        }

                        para.tList.Add(pair["allyReinforce"]);
                    }
                    else
                    {
                        para.tList.Add(pair["enemyRally"]);
                        para.tList.Add(pair["zhanlingWonder"]);
                    }
                    // The troop dictionary can be null, and the recall check is skipped then.
                    if (wd.Troops != null)
                    {
                        bool hasMyTroop = wd.Troops.ContainsKey(PlayerData.inst.uid);
                        if (hasMyTroop)
                        {
                            para.tList.Add(pair["fortresstroopcallback"]);
                        }
                    }
                }
                else
                {
                    para.tList.Add(pair["enemyScout"]);
                    para.tList.Add(pair["enemyRally"]);
                    para.tList.Add(pair["enemyAttack"]);
                }
            }
        }
        else if ("protected" == wd.State)
        {
            {
                // Protected wonders always offer titles and treasury for the tile's kingdom.
                // Titles are shown with owner id 0.
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_officical_position", "id_titles", new EventDelegate(() =>
                    {
                        Utils.ShowKingdomTitleDetail(tile.Location.K, 0);
                    }), true);
                para.tList.Add(para1);
            }

            {
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_national_treasury", "id_treasury", new EventDelegate(() =>
                    {
                        WonderUtils.ShowKingdomTreasury(tile.Location.K);
                    }), true);
                para.tList.Add(para1);
            }

            // Either the player's IsKing flag or the temporary-king rule in IsLocalTempKing
            // unlocks kingdom settings. Both require the wonder to be in the player's home world.
            bool isLocalKing = IsLocalKing(tile) || IsLocalTempKing(tile);
            if (isLocalKing)
            {
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_settings", "id_king_settings", new EventDelegate(() =>
                    {
                        UIManager.inst.OpenDlg("Wonder/KingdomSettingDlg", new WonderSettingDlg.Parameter() { kingdomId = tile.Location.K }, true, true, true);
                    }), true);
                para.tList.Add(para1);
            }
        }
    }

    /// <summary>
    /// Same rules as GenerateWonderCircleButtons, but it reads the tile's own tower data and passes
    /// the tower id to the status and troop-capacity lookups.
    /// </summary>
    private void GenerateWonderTowerCircleButtons(TileData tile, KingdomCirclePara para, Dictionary<string, CityCircleBtnPara> pair)
    {
		AudioManager.Instance.PlaySound("sfx_kingdom_map_click_miniwonder", false);
        var wtd = tile.WonderTowerData;
        if (wtd == null)
        {
            return;
        }
		// As with the wonder, an unOpen tower whose change time has passed adds no buttons.
		if(NetServerTime.inst.ServerTimestamp > wtd.StateChangeTime && wtd.State == "unOpen")
		{
			return;
		}
        {
            var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_avalon_state", "id_throne_status", new EventDelegate(() =>
                {
                    var p = new WonderStatePopup.Parameter();
                    p.worldId = wtd.WORLD_ID;
                    p.townerId = wtd.TOWER_ID;
                    UIManager.inst.OpenPopup("Wonder/KingdomStatePopup", p);
                }), true);
            para.tList.Add(para1);
        }
        // The fighting branch matches the wonder's, including the kingdom check on the player's
        // city.
        if ("fighting" == wtd.State)
        {
            DB.CityData cityData = DBManager.inst.DB_City.GetByUid(PlayerData.inst.uid);
            if (cityData.cityLocation.K != tile.Location.K)
            {
                return;
            }
            if (PlayerData.inst.allianceId == 0)
            {
                if (wtd.OWNER_ALLIANCE_ID != 0)
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_city_player_attack", new EventDelegate(() =>
                        {
                            UIManager.inst.toast.Show(ScriptLocalization.Get("toast_throne_attack_need_alliance", true), null, 4f, false);
                        }), true);
                    para.tList.Add(para1);
                }
                else
                {
                    var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_attack", "kingdom_tile_occupy", new EventDelegate(() =>
                        {
                            UIManager.inst.toast.Show(ScriptLocalization.Get("toast_throne_miniwonder_need_alliance", true), null, 4f, false);
                        }), true);
                    para.tList.Add(para1);
                }
            }
            else
            {
                if (wtd.OWNER_ALLIANCE_ID == PlayerData.inst.allianceId || wtd.OWNER_ALLIANCE_ID == 0)
                {
                    if (wtd.OWNER_ALLIANCE_ID != 0)
                    {
                        var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_troop_details", "march_troops", new EventDelegate(() =>
                            {
                                WonderUtils.LoadWonderTowerMaxTroopCount(wtd.WORLD_ID, wtd.TOWER_ID, (capacity) =>
                                {
                                    UIManager.inst.OpenPopup("Wonder/KingdomWarMarchPopup", new KingdomWarMarchPopup.Parameter() { tileData = tile, troopCapacity = capacity });
                                });
                            }), true);
                        para.tList.Add(para1);
                        {
                            var para2 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_rally", "id_appointed_lords", new EventDelegate(PVPSystem.inst, "RallyCurTile"), true);
                            para.tList.Add(para2);
                        }
                        para.tList.Add(pair["allyReinforce"]);
                    }
                    else
                    {
                        para.tList.Add(pair["enemyRally"]);
                        para.tList.Add(pair["zhanlingWonder"]);
                    }
                    if (wtd.Troops != null)
                    {
                        bool hasMyTroop = wtd.Troops.ContainsKey(PlayerData.inst.uid);
                        if (hasMyTroop)
                        {
                            para.tList.Add(pair["fortresstroopcallback"]);
                        }
                    }
                }
                else
                {
                    para.tList.Add(pair["enemyScout"]);
                    para.tList.Add(pair["enemyRally"]);
                    para.tList.Add(pair["enemyAttack"]);
                }
            }
        }
        else if ("protected" == wtd.State)
        {
            {
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_officical_position", "id_titles", new EventDelegate(() =>
                    {
                        Utils.ShowKingdomTitleDetail(tile.Location.K, 0);
                    }), true);
                para.tList.Add(para1);
            }

            {
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_national_treasury", "id_treasury", new EventDelegate(() =>
                    {
                        WonderUtils.ShowKingdomTreasury(tile.Location.K);
                    }), true);
                para.tList.Add(para1);
            }
            bool isLocalKing = IsLocalKing(tile) || IsLocalTempKing(tile);
            if (isLocalKing)
            {
                var para1 = new CityCircleBtnPara(AtlasType.Gui_2, "icon_kingdom_settings", "id_king_settings", new EventDelegate(() =>
                    {
                        UIManager.inst.OpenDlg("Wonder/KingdomSettingDlg", new WonderSettingDlg.Parameter() { kingdomId = tile.Location.K }, true, true, true);
                    }), true);
                para.tList.Add(para1);
            }
        }
    }

    /// <summary>
    /// False outside the player's home world. Inside it, the player's IsKing flag decides,
    /// whichever tile is passed.
    /// </summary>
    private bool IsLocalKing(TileData tile)
    {
        if (PlayerData.inst.userData.world_id != tile.Location.K)
        {
            return false;
        }
        return (PlayerData.inst.userData.IsKing);
    }

    /// <summary>
    /// True only in the home world when the wonder has a king alliance but no king uid, that
    /// alliance is the player's, and the player is its high lord or temporary high lord.
    /// </summary>
    private bool IsLocalTempKing(TileData tile)
    {
        if (PlayerData.inst.userData.world_id != tile.Location.K)
        {
            return false;
        }
        var wd = DBManager.inst.DB_Wonder.Get(tile.Location.K);

        // All three conditions must hold. Example: KING_ALLIANCE_ID 55, KING_UID 0 and player
        // alliance 55 pass; a set KING_UID fails.
        if (wd.KING_ALLIANCE_ID != 0 && wd.KING_UID == 0 && wd.KING_ALLIANCE_ID == PlayerData.inst.allianceId)
        {
            long highLordId = 0;
            AllianceMemberData highLord = PlayerData.inst.allianceData.GetHighLord();
            if (null != highLord)
            {
                highLordId = highLord.uid;
            }
            long tempHighLordId = 0;
            AllianceMemberData tempHighLord = PlayerData.inst.allianceData.GetTempHighLord();
            if (null != tempHighLord)
            {
                tempHighLordId = tempHighLord.uid;
            }
            // A missing high lord or temporary high lord leaves its id at 0, so only a present
            // member with the player's uid matches.
            if (highLordId == PlayerData.inst.uid || tempHighLordId == PlayerData.inst.uid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sends the selected tile's K, X and Y to the server with no reply handler. It relies on
    /// SelectedTile having been set by ShowCircleAt.
    /// </summary>
    public void OnTakeBackFortress()
    {
        var ht = new Hashtable();
        ht["k"] = SelectedTile.Location.K;
        ht["x"] = SelectedTile.Location.X;
        ht["y"] = SelectedTile.Location.Y;
        MessageHub.inst.GetPortByAction("Map:takeBackAllianceFortress").SendRequest(ht, null, true);
    }
    
    /// <summary>
    /// Only the four resource tile types have a sound here. Other types play nothing from this
    /// method.
    /// </summary>
    private void PlaySound(TileType tileType)
    {
        switch (tileType)
        {
			case TileType.Resource1:
				{
					AudioManager.Instance.PlaySound("sfx_rural_click_farm", false);
				}
                break;
			case TileType.Resource2:
				{
					AudioManager.Instance.PlaySound("sfx_rural_click_sawmill", false);
				}
                break;
			case TileType.Resource3:
				{
					AudioManager.Instance.PlaySound("sfx_rural_click_mine", false);
				}
                break;
            case TileType.Resource4:
                {
                    AudioManager.Instance.PlaySound("sfx_rural_click_house", false);
                }
                break;
        }
    }

    /// <summary>
    /// Moves the camera target from its current look position by tilePosition minus offset, with
    /// smooth translation. Example: look (0, 0, 0), tile (5, 3, 0) and offset (1, 1, 0) move the
    /// target to (4, 2, 0).
    /// </summary>
    public void Goto(Vector3 tilePosition, Vector3 offset)
    {
        Vector3 worldLocation = UIManager.inst.tileCamera.GetLookPosition() + tilePosition - offset;

        TileCamera tileCam = UIManager.inst.tileCamera;
        tileCam.SetTargetLookPosition(worldLocation, true);
    }

    /// <summary>
    /// Moves the camera so the tile ends up under a 2D UI widget, and saves the prior camera
    /// position for BackToOriStats. While a position is saved, further calls are ignored, so focus
    /// cannot stack.
    /// </summary>
    public void FocusTile(Vector3 tilePosition, UIWidget tar, float zoom = 0.0f)
    {
        if (m_CameraPara.isreord)
        {
            return;
        }

        TileCamera tileCam = UIManager.inst.tileCamera;
        Camera engineCamera = tileCam.GetComponent<Camera>();

        Vector3 campos = engineCamera.transform.position;

        //将目标点转换到世界坐标系
        Vector3 tarViePos = UIManager.inst.ui2DCamera.WorldToViewportPoint(tar.transform.position);
        // The widget's viewport point in the 2D camera is cast onto the map plane, giving the
        // world point the tile should be moved under.
        Vector3 tarWPos = ConvertViewportPositionToWorldPosition(tarViePos);

        engineCamera.transform.position = campos;

        //记录目标以及数据信息
        m_CameraPara.cwpos = campos;
        // The saved position and flag let exactly one BackToOriStats restore this camera position.
        m_CameraPara.isreord = true;

        // Goto subtracts the widget's world point from the current look position plus the tile
        // offset.
        Goto(tilePosition, tarWPos);
    }

	/// <summary>
	/// Restores the camera position saved by FocusTile, but only when no dialog is on the stack and
	/// a position was saved. The flag is cleared first, so FocusTile can run again.
	/// </summary>
	public void BackToOriStats()
    {
        if (UIManager.inst.dialogStackCount != 0 || !m_CameraPara.isreord)
        {
            return;
        }

        m_CameraPara.isreord = false;
        TileCamera tileCam = UIManager.inst.tileCamera;
        tileCam.SetTargetLookPosition(m_CameraPara.cwpos, true);
    }

	/// <summary>
	/// Needs a free march slot and a marketplace. The tax comes from the calc_tradetax benefit
	/// rounded to two decimals, so 0.1234 becomes 0.12. Capacity is the highest marketplace level's
	/// benefit value passed through calc_trade_capacity. The target is the owner's city location
	/// when known, else the selected tile.
	/// </summary>
	public void OnTrade()
    {
		// When the player's marches fill every slot, a message is shown and nothing else happens.
		if (DBManager.inst.DB_March.marchOwner.Count >= PlayerData.inst.playerCityData.marchSlot)
		{
			GameEngine.Instance.marchSystem.ShowMaxMarchSlotMessage();
			return;
		}
		// A level of 0 means no marketplace is built, which opens the no-marketplace dialog
		// instead of the trade popup.
		int level = CityManager.inst.GetHighestBuildingLevelFor("marketplace");
        if (level > 0)
        {
            BuildingInfo marketPlace = ConfigManager.inst.DB_Building.GetData("marketplace", level);
            DB.CityData citydata = DBManager.inst.DB_City.Get(m_SelectedTile.CityID);
			AllianceSendResources.Parameter param = new AllianceSendResources.Parameter();
            param.Uid = m_SelectedTile.OwnerID;
			float finalTax = ConfigManager.inst.DB_BenefitCalc.GetFinalData(0f, "calc_tradetax");
            param.TaxPercent = Math.Round(finalTax, 2);
            param.MaxResourceLoad = ConfigManager.inst.DB_BenefitCalc.GetFinalData((int)marketPlace.Benefit_Value_1, "calc_trade_capacity");
            // Falls back to the tile's location when the city record for the selected tile is not
            // in the local DB.
            param.TargetLocation = citydata != null ? citydata.cityLocation : m_SelectedTile.Location;
            UIManager.inst.OpenPopup("AllianceSendTradePopup", param);
        }
        else
        {
			UIManager.inst.OpenDlg("NoMarketplaceDlg", null, true, true, true);
        }
    }

    /// <summary>
    /// Hides the highlight and opens the kingdom info popup at tab index 5.
    /// </summary>
    public void OnShowGveInfo()
    {
        HideHighlight();
		UIManager.inst.OpenPopup("InfoKingdom", new InfoKingdom.Parameter() { initIndex = 5 });
    }

    /// <summary>
    /// Hides the highlight, then requests the activity state. The fallen knight dialog opens only
    /// if the request succeeds, using the knight data's activity id.
    /// </summary>
    public void OnShowFallenKnight()
    {
        HideHighlight();

        RequestManager.inst.SendRequest("activity:getIntegralActivityState", null, (result, orgSrc) =>
        {
            if (!result)
                return;

            UIManager.inst.OpenDlg("Activity/FallenKnightEntryDlg",
                                        new ActivityFallenKnightDlg.Params()
                                        {
                                            internalId = ActivityManager.Intance.knightData.activityId,
                                        },
                                        true, true, true);
        }, true);
    }

    /// <summary>
    /// Hides the highlight and loads GvE camp info for the selected tile. On success the camp data
    /// is decoded and shown in the boss dialog. On failure the errno in the reply is checked.
    /// </summary>
    public void OnGveAttack()
    {
        HideHighlight();
        var ht = new Hashtable();
        ht["k"] = m_SelectedTile.Location.K;
        ht["x"] = m_SelectedTile.Location.X;
        ht["y"] = m_SelectedTile.Location.Y;
        MessageHub.inst.GetPortByAction("Map:loadGveCampInfo").SendRequest(ht,
            (ret, orgData) =>
            {
                if (ret)
                {
                    var gveCampData = new GveCampData();
                    gveCampData.Decode(orgData);

                    var parameter = new GveBossDetailDialog.Parameter();
                    parameter.tileData = m_SelectedTile;
                    parameter.gveCampData = gveCampData;
                    UIManager.inst.OpenDlg("GvE/GveBossDetailDialog",
                                            parameter,
                                            true, true, true);
                }
                else
                {
                    // A failure reply without a hashtable or errno is ignored.
                    Hashtable data = orgData as Hashtable;
                    if (null != data && data.ContainsKey("errno"))
                    {
                        int errorCode = 0;
                        int.TryParse(data["errno"].ToString(), out errorCode);
                        switch (errorCode)
                        {
                            // Only this error code triggers a refresh of the map block at the
                            // selected tile. Every other error code is ignored.
                            case 1200110:
                                {
                                    Utils.RefreshBlock(m_SelectedTile.Location);
                                }
                                break;
                        }
                    }
                }
            }, true);
    }

    /// <summary>
    /// Sends the player's uid to load alliance boss data. A successful non-null reply updates the
    /// boss DB with the current server time. No caller waits for it.
    /// </summary>
    void UpdateAllianceBossData()
    {
        var ht = new Hashtable();
        ht.Add("uid", PlayerData.inst.uid);
        MessageHub.inst.GetPortByAction("alliance:loadBoss").SendRequest(ht, (ret, data) =>
            {
                if (ret && data != null)
                {
                    DB.DBManager.inst.DB_AllianceBoss.UpdateDatas(data as Hashtable, NetServerTime.inst.ServerTimestamp);
                }
            }, true);
    }
   

    /// <summary>
    /// Divides by the map's scale to get map pixels and swaps the y edges. Example: scale 0.01 and
    /// viewport x 0..2, y 1..3 give xMin 0, xMax 200, yMin 300, yMax 100. Height is therefore -200,
    /// which ExpandViewport expects.
    /// </summary>
    public Rect ConvertCameraViewport2MapArea(Rect viewport)
    {
        Rect rect = new Rect();
        // The x scale serves all axes, because Setup gives the transform the same scale on x, y
        // and z.
        float invScale = 1 / transform.localScale.x;
		rect.xMin = viewport.xMin * invScale;
		rect.xMax = viewport.xMax * invScale;
		rect.yMin = viewport.yMax * invScale;
		rect.yMax = viewport.yMin * invScale;
        return rect;
    }

    /// <summary>
    /// Loads default and tile-set data before registering routes, because RegisterRouteMapping
    /// iterates PVPMapData.DefaultAssets.
    /// </summary>
    private void SetupData()
    {
		PVPMapData.LoadDefault();
        PVPMapData.LoadTileSet();
        RegisterRouteMapping();
    }

	/// <summary>
	/// The order matters. Data and routes load first. The scale is set before SetupCamera because
	/// the camera boundary is multiplied by it. Listeners are registered last.
	/// </summary>
	public void Setup()
	{
		SetupData();
        // Every tile and conversion in this class relies on this uniform scale. Map pixel units
        // times tileMapScale give world units.
        transform.localScale = new Vector3(GameEngine.Instance.tileMapScale, GameEngine.Instance.tileMapScale, GameEngine.Instance.tileMapScale);
        SetupCamera();
        RegisterListeners();
	}

    /// <summary>
    /// Binds the UI manager and tile camera only when both exist. Otherwise Update stays inactive.
    /// Sets the camera boundary to the world size in pixels, padded by two tiles on each side and
    /// scaled to world units, then hooks zoom, tap and drag callbacks.
    /// </summary>
    private void SetupCamera()
    {
        if (UIManager.inst != null && UIManager.inst.tileCamera != null)
        {
            m_UIManager = UIManager.inst;
            m_TileCamera = UIManager.inst.tileCamera;
            if (m_TileCamera != null)
            {
                var scale = transform.localScale.x;
                var boundary = PVPMapData.WorldDimension;
                // Example: xMin 0, PixelsPerKingdom.x 1000, PixelsPerTile.x 10 and scale 0.01 give
                // (0 - 20) × 0.01 = -0.2 for the boundary's left edge.
                boundary.xMin = boundary.xMin * PVPMapData.PixelsPerKingdom.x - 2 * PVPMapData.PixelsPerTile.x;
                boundary.xMax = boundary.xMax * PVPMapData.PixelsPerKingdom.x + 2 * PVPMapData.PixelsPerTile.x;
                boundary.yMin = boundary.yMin * PVPMapData.PixelsPerKingdom.y - 2 * PVPMapData.PixelsPerTile.y;
                boundary.yMax = boundary.yMax * PVPMapData.PixelsPerKingdom.y + 2 * PVPMapData.PixelsPerTile.y;
                boundary.xMin *= scale;
                boundary.xMax *= scale;
                boundary.yMin *= scale;
                boundary.yMax *= scale;
                m_TileCamera.Boundary = boundary;
                // The camera uses the same z = 0 plane as this class, so both agree on where rays
                // meet the map.
                m_TileCamera.SetXYPlane(m_XYPlane);
                m_TileCamera.Size = m_TileCamera.NormalSize;
                m_TileCamera.OnZoomCallback += OnZoom;
                m_TileCamera.OnTapCallback += OnTap;
                m_TileCamera.OnDragCallback += OnDrag;
            }
        }    
    }

    /// <summary>
    /// Zooming changes the visible area without moving the centre, so only the clip viewport is
    /// recomputed here.
    /// </summary>
    private void OnZoom()
    {
        Viewport = GetClipViewport();
        PVPMapData.Instance.UpdateViewport(Viewport);
    }

	/// <summary>
	/// One handler is attached to the alliance, user and city tables, and the kingdom-block event
	/// clears third-party marches. UnregisterListeners must remove exactly these.
	/// </summary>
	private void RegisterListeners()
	{
        DBManager.inst.DB_Alliance.onDataChanged += OnAllianceDataChanged;
        // The handler ignores its argument, so any change in these three tables triggers a full UI
        // update.
        DBManager.inst.DB_User.onDataChanged += OnAllianceDataChanged;
        DBManager.inst.DB_City.onDataChanged += OnAllianceDataChanged;
        PVPMapData.Instance.onEnterKingdomBlock += this.OnEnterKingdomBlock;
	}

	/// <summary>
	/// Uses the last accepted centre to find the origin of the block being entered, then clears
	/// third-party marches stored for that block origin.
	/// </summary>
	private void OnEnterKingdomBlock()
	{
		Coordinate kxy = PVPMapData.ConvertPixelPositionToTileKXY(m_LastTarget);
		Coordinate origin = BlockData.CalculateBlockOrigin(kxy);
        if (DBManager.inst != null)
        {
            DBManager.inst.DB_March.ClearThirdPartMarch(origin.X, origin.Y);
        }
	}

	/// <summary>
	/// Mirrors RegisterListeners. Each subscription added there is removed here.
	/// </summary>
	private void UnregisterListeners()
    {
        DBManager.inst.DB_Alliance.onDataChanged -= OnAllianceDataChanged;
        DBManager.inst.DB_User.onDataChanged -= OnAllianceDataChanged;
        DBManager.inst.DB_City.onDataChanged -= OnAllianceDataChanged;
        PVPMapData.Instance.onEnterKingdomBlock -= this.OnEnterKingdomBlock;
    }

    /// <summary>
    /// Ignores the id and refreshes the whole map UI.
    /// </summary>
    private void OnAllianceDataChanged(long allianceId)
    {
        PVPMapData.Instance.UpdateUI();
    }

    /// <summary>
    /// Unloads the tile set loaded by SetupData.
    /// </summary>
    private void ShutdownData()
    {
        PVPMapData.UnloadTileSet();
    }

	/// <summary>
	/// Removes the callbacks added by SetupCamera. It is skipped when the camera is gone.
	/// </summary>
	private void ShutdownCamera()
	{
		if (m_TileCamera)
        {
            m_TileCamera.OnZoomCallback -= OnZoom;
            m_TileCamera.OnTapCallback -= OnTap;
            m_TileCamera.OnDragCallback -= OnDrag;
        }
	}

	/// <summary>
	/// Unloads data, detaches camera callbacks and removes data listeners. It does not reset the
	/// map mode or destroy the highlight.
	/// </summary>
	public void Shutdown()
	{
		ShutdownData();
		ShutdownCamera();
		UnregisterListeners();
	}



    /// <summary>
    /// SetPVPMapMode must run first because it creates the dialog and range highlight configured
    /// here. This overload aims at the current screen-centre coordinate.
    /// </summary>
    public void EnterMultipleSpellMode(TempleSkillInfo skillInfo)
    {
        SetPVPMapMode(PVPMapMode.MultipleSpell);

        m_SingleCastSpellDialog.SetData(skillInfo);

        WorldCoordinate target = PVPMapData.ConvertTileKXYToWorldCoordinate(m_CurrentKXY);
        m_SpellRangeHighlight.Setup(target, skillInfo);
    }

    /// <summary>
    /// Same as the overload above, but the range highlight is placed at the given location instead
    /// of the screen centre.
    /// </summary>
    public void EnterMultipleSpellMode(TempleSkillInfo skillInfo, Coordinate location)
    {
        SetPVPMapMode(PVPMapMode.MultipleSpell);

        m_SingleCastSpellDialog.SetData(skillInfo);

        WorldCoordinate target = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
        m_SpellRangeHighlight.Setup(target, skillInfo);
    }

    /// <summary>
    /// Only the dialog is created for single-spell mode. Targets are chosen later by taps through
    /// TapInTempleSkill.
    /// </summary>
    public void EnterSingleSpellMode(TempleSkillInfo skillInfo)
    {
        SetPVPMapMode(PVPMapMode.SingleSpell);

        m_SingleCastSpellDialog.SetData(skillInfo);
    }

    /// <summary>
    /// The king-skill overload. Taps then go through TapInKingSkill.
    /// </summary>
    public void EnterSingleSpellMode(KingSkillInfo skillInfo)
    {
        SetPVPMapMode(PVPMapMode.SingleSpell);

        m_SingleCastSpellDialog.SetData(skillInfo);
    }

    /// <summary>
    /// Fortress placement gives the highlight the alliance data. Every other teleport mode gives it
    /// the city data. The target is stored in m_CurrentKXY, the camera jumps there, and the
    /// highlight is set up on it.
    /// </summary>
    public void EnterTeleportMode(Coordinate target, TeleportMode teleportMode, int allianceBuildingID = 0, bool keepTargetInCenter = false)
    {
        SetPVPMapMode(PVPMapMode.Teleport);

        object data = null;
        switch (teleportMode)
        {
            case TeleportMode.PLACE_FORTRESS:
                {
                    data = PlayerData.inst.allianceData;
                }
                break;
            default:
                {
                    data = PlayerData.inst.playerCityData;
                }
                break;
        }

        // The target must be set after SetPVPMapMode, so the camera move and highlight setup use
        // the new mode's helper.
        m_CurrentKXY = target;
        GotoLocation(target, false);
        m_TeleportHighlight.Setup(PVPMapData.ConvertTileKXYToWorldCoordinate(target), teleportMode, allianceBuildingID, data, keepTargetInCenter);
    }

    /// <summary>
    /// Returning to Normal tears down whatever helper objects the current mode created.
    /// </summary>
    public void EnterNormalMode()
    {
        SetPVPMapMode(PVPMapMode.Normal);
    }

    /// <summary>
    /// Same flow as EnterTeleportMode, but the turret helper receives the building's internal id.
    /// </summary>
    public void EnterPlaceTurretMode(Coordinate target, int internalID, bool keepTargetInCenter)
    {
        SetPVPMapMode(PVPMapMode.Turret);

        m_CurrentKXY = target;
        GotoLocation(target, false);
        m_AllianceTurrentHighlight.Setup(PVPMapData.ConvertTileKXYToWorldCoordinate(target), internalID, keepTargetInCenter);
    }

    /// <summary>
    /// Tears down the old mode, then builds the new one. Teleport and turret teardown destroys the
    /// helper and re-enables dragging and 2D input. Spell teardown destroys dialogs and selections,
    /// resets the marked tile, leaves HUD target mode and shows the timer HUD. Passing the current
    /// mode rebuilds it.
    /// </summary>
    private void SetPVPMapMode(PVPMapMode pvpMapMode)
    {
        // exit old 
        switch (m_PVPMapMode)
        {
            case PVPMapMode.Teleport:
                {
                    if (m_TeleportHighlight.gameObject)
                    {
                        GameObject.Destroy(m_TeleportHighlight.gameObject);
                    }
                    // Dragging is re-enabled because entering this mode turned it off so drags
                    // move the helper, not the camera.
                    m_TileCamera.EnableDragging = true;
                    UIManager.inst.EnableUI2DTouchAndMouse();
                }
                break;
            case PVPMapMode.Turret:
                {
                    if (m_AllianceTurrentHighlight.gameObject)
                    {
                        GameObject.Destroy(m_AllianceTurrentHighlight.gameObject);
                    }
                    m_TileCamera.EnableDragging = true;
                    UIManager.inst.EnableUI2DTouchAndMouse();
                }
                break;
            case PVPMapMode.MultipleSpell:
                {
                    // Multiple-spell teardown nulls its references after destroying them, so the
                    // Unity checks elsewhere see the mode as gone.
                    if (m_SingleCastSpellDialog)
                    {
                        GameObject.Destroy(m_SingleCastSpellDialog.gameObject);
                        m_SingleCastSpellDialog = null;
                    }

                    if (m_SpellRangeHighlight)
                    {
                        // Selected tiles are cleared before the range object is destroyed, so no
                        // tile keeps its selected look.
                        m_SpellRangeHighlight.ClearSelectedTiles();
                        GameObject.Destroy(m_SpellRangeHighlight.gameObject);
                        m_SpellRangeHighlight = null;
                    }

                    m_TileCamera.EnableDragging = true;

                    if (UIManager.inst.publicHUD)
                    {
                        UIManager.inst.publicHUD.ExitSelectTargetMode();
                    }
                    UIManager.inst.ShowTimerHud();
                }
                break;
            case PVPMapMode.SingleSpell:
                {
                    if (m_SingleCastSpellDialog)
                    {
                        GameObject.Destroy(m_SingleCastSpellDialog.gameObject);
                        m_SingleCastSpellDialog = null;
                    }

                    if (m_SingleCastSpellSelection)
                    {
                        GameObject.Destroy(m_SingleCastSpellSelection.gameObject);
                        m_SingleCastSpellSelection = null;
                    }

                    // Leaving single-spell mode resets the last marked tile, the same reset
                    // TapInTempleSkill and TapInKingSkill do before marking a new tile.
                    if (m_PreviousSpellTileData != null)
                    {
                        m_PreviousSpellTileData.CurrentSpellAbleState = TileData.SpellAbleState.SpellAbleNone;
                        m_PreviousSpellTileData = null;
                    }

                    if (UIManager.inst.publicHUD)
                    {
                        UIManager.inst.publicHUD.ExitSelectTargetMode();
                    }
                    UIManager.inst.ShowTimerHud();
                }
                break;
        }
        // load new
        m_PVPMapMode = pvpMapMode;
        // The new mode is stored before its objects are created. Callbacks wired below can then
        // switch modes again through EnterNormalMode.
        switch (m_PVPMapMode)
        {
            case PVPMapMode.Teleport:
                {
                    GameObject teleportHighLight = AssetManager.Instance.HandyLoad("Prefab/Kingdom/TELEPORT_HIGHLIGHT", typeof(GameObject)) as GameObject;
                    teleportHighLight = GameObject.Instantiate(teleportHighLight);

                    m_TeleportHighlight = teleportHighLight.GetComponent<TeleportHighlight>();
                    // The helper gets the tile camera before it is parented under the map, and
                    // camera dragging is turned off so drags reach the helper.
                    m_TeleportHighlight.InitCamera(m_TileCamera);
                    m_TeleportHighlight.transform.parent = gameObject.transform;
                    m_TileCamera.EnableDragging = false;
                    m_TeleportHighlight.StopDragging();
                    // Both confirm and cancel just return to Normal mode. The confirmed coordinate
                    // is not used by this class.
                    m_TeleportHighlight.OnCancel = OnCancelTeleport;
                    m_TeleportHighlight.OnConfirm = OnConfirmTeleport;

                    // 2D UI touch and mouse are turned off while the footprint is placed, and
                    // leaving the mode turns them back on.
                    UIManager.inst.DisableUI2DTouchAndMouse();

                    HideHighlight();
                }
                break;
            case PVPMapMode.Turret:
                {
                    GameObject turretTeleportHighLight = AssetManager.Instance.HandyLoad("Prefab/Kingdom/ALLIANCE_TURRET", typeof(GameObject)) as GameObject;
                    turretTeleportHighLight = GameObject.Instantiate(turretTeleportHighLight);

                    m_AllianceTurrentHighlight = turretTeleportHighLight.GetComponent<AllianceTurretHighlight>();
                    m_AllianceTurrentHighlight.InitCamera(m_TileCamera);
                    m_AllianceTurrentHighlight.transform.parent = gameObject.transform;
                    m_AllianceTurrentHighlight.transform.localScale = Vector3.one;
                    m_TileCamera.EnableDragging = false;
                    m_AllianceTurrentHighlight.StopDragging();
                    m_AllianceTurrentHighlight.OnCancel = OnCancelTeleport;
                    m_AllianceTurrentHighlight.OnConfirm = OnConfirmTeleport;

                    UIManager.inst.DisableUI2DTouchAndMouse();

                    HideHighlight();
                }
                break;
            case PVPMapMode.MultipleSpell:
                {
                    {
                        GameObject singleCastSpellDialog = AssetManager.Instance.HandyLoad("Prefab/Kingdom/SINGLE_CAST_SPELL", typeof(GameObject)) as GameObject;
                        singleCastSpellDialog = GameObject.Instantiate(singleCastSpellDialog);

                        m_SingleCastSpellDialog = singleCastSpellDialog.GetComponent<SingleCastSpellDialog>();
                        // The spell dialog is parented to the 2D UI camera at its origin, so it
                        // sits in screen space rather than on the map.
                        m_SingleCastSpellDialog.transform.parent = UIManager.inst.ui2DCamera.transform;
                        m_SingleCastSpellDialog.transform.localPosition = Vector3.zero;
                        m_SingleCastSpellDialog.transform.localScale = Vector3.one;
                    }

                    {
                        GameObject spellRangeHighLight = AssetManager.Instance.HandyLoad("Prefab/Kingdom/SPELL_RANGE", typeof(GameObject)) as GameObject;
                        spellRangeHighLight = GameObject.Instantiate(spellRangeHighLight);

                        m_SpellRangeHighlight = spellRangeHighLight.GetComponent<SpellRangeHighlight>();
                        m_SpellRangeHighlight.InitCamera(m_TileCamera);
                        m_SpellRangeHighlight.transform.parent = gameObject.transform;
                        m_SpellRangeHighlight.transform.localScale = Vector3.one;
                        // Multiple-spell mode locks camera dragging like teleport mode, so drags
                        // move the range highlight through OnDrag.
                        m_TileCamera.EnableDragging = false;
                        m_SpellRangeHighlight.StopDragging();
                        m_SpellRangeHighlight.OnCancel = OnCancelTeleport;
                        m_SpellRangeHighlight.OnConfirm = OnConfirmTeleport;
                    }

                    if (UIManager.inst.publicHUD)
                    {
                        UIManager.inst.publicHUD.EnterSelectTargetMode();
                    }
                    // The HUD enters target-select mode and the timer HUD is hidden. Leaving
                    // either spell mode undoes both.
                    UIManager.inst.HideTimerHud();

                    HideHighlight();
                }
                break;
            case PVPMapMode.SingleSpell:
                {
                    {
                        GameObject singleCastSpellDialog = AssetManager.Instance.HandyLoad("Prefab/Kingdom/SINGLE_CAST_SPELL", typeof(GameObject)) as GameObject;
                        singleCastSpellDialog = GameObject.Instantiate(singleCastSpellDialog);

                        m_SingleCastSpellDialog = singleCastSpellDialog.GetComponent<SingleCastSpellDialog>();
                        m_SingleCastSpellDialog.transform.parent = UIManager.inst.ui2DCamera.transform;
                        m_SingleCastSpellDialog.transform.localPosition = Vector3.zero;
                        m_SingleCastSpellDialog.transform.localScale = Vector3.one;
                    }
                    if (UIManager.inst.publicHUD)
                    {
                        UIManager.inst.publicHUD.EnterSelectTargetMode();
                    }
                    UIManager.inst.HideTimerHud();

                    HideHighlight();
                }
                break;
        }
    }

    /// <summary>
    /// Shared cancel handler for the teleport, turret and spell-range helpers. It always returns to
    /// Normal mode.
    /// </summary>
    private void OnCancelTeleport()
    {
        EnterNormalMode();
    }

    /// <summary>
    /// Confirm handler for the same helpers. It returns to Normal mode and ignores the target.
    /// </summary>
    private void OnConfirmTeleport(Coordinate target)
    {
        EnterNormalMode();
    }
#endregion

#region Asset Manager
    /// <summary>
    /// Registers name-to-path routes so PrefabManager can load prefabs by name: stronghold and
    /// alliance building tiles under Prefab/Tiles, the listed banners and monsters under
    /// Prefab/Kingdom, and default assets under Prefab/Default. SetupData calls it after loading
    /// the default data.
    /// </summary>
    private static void RegisterRouteMapping()
    {
        for (int i = 0; i < CityPrefabNames.Length; ++i)
        {
            // Example: tiles_stronghold_lv7 maps to Prefab/Tiles/tiles_stronghold_lv7.
            PrefabManager.Instance.AddRouteMapping(CityPrefabNames[i], "Prefab/Tiles/" + CityPrefabNames[i]);
        }

        // Each alliance building prefab name gets the same Prefab/Tiles route, including the
        // fortress name used as a fallback.
        foreach (var item in AllAllianceBuildingPrefabNames)
        {
            PrefabManager.Instance.AddRouteMapping(item.Value, "Prefab/Tiles/" + item.Value);
        }

        PrefabManager.Instance.AddRouteMapping("tiles_gve_camp", "Prefab/Tiles/tiles_gve_camp");
        PrefabManager.Instance.AddRouteMapping("tiles_digsite", "Prefab/Tiles/tiles_digsite");
        PrefabManager.Instance.AddRouteMapping("MONSTER_TEST_0", "Prefab/Kingdom/MONSTER_TEST_0");
        PrefabManager.Instance.AddRouteMapping("WORLD_BOSS", "Prefab/Kingdom/WORLD_BOSS");
        PrefabManager.Instance.AddRouteMapping("PVPCityBanner", "Prefab/Kingdom/PVPCityBanner");
        PrefabManager.Instance.AddRouteMapping("PVPEncounterBanner", "Prefab/Kingdom/PVPEncounterBanner");
        PrefabManager.Instance.AddRouteMapping("PVPResourceBanner", "Prefab/Kingdom/PVPResourceBanner");
        PrefabManager.Instance.AddRouteMapping("PVPFortressBanner", "Prefab/Kingdom/PVPFortressBanner");
        PrefabManager.Instance.AddRouteMapping("PVPSpriteIndicator", "Prefab/Kingdom/PVPSpriteIndicator");
        PrefabManager.Instance.AddRouteMapping("PVPStoreHouseBanner", "Prefab/Kingdom/PVPStoreHouseBanner");
        PrefabManager.Instance.AddRouteMapping("PVPSuperMineBanner", "Prefab/Kingdom/PVPSuperMineBanner");
        PrefabManager.Instance.AddRouteMapping("PVPPortalBanner", "Prefab/Kingdom/PVPPortalBanner");
        PrefabManager.Instance.AddRouteMapping("PVPCampBanner", "Prefab/Kingdom/PVPCampBanner");
        PrefabManager.Instance.AddRouteMapping("PVPHospitalBanner", "Prefab/Kingdom/PVPHospitalBanner");
        PrefabManager.Instance.AddRouteMapping("PVPTempleBanner", "Prefab/Kingdom/PVPTempleBanner");
        PrefabManager.Instance.AddRouteMapping("PVPWorldBossBanner", "Prefab/Kingdom/PVPWorldBossBanner");
        PrefabManager.Instance.AddRouteMapping("PVPWonderBanner", "Prefab/Kingdom/PVPWonderBanner");
        PrefabManager.Instance.AddRouteMapping("PVPWonderTowerBanner", "Prefab/Kingdom/PVPWonderTowerBanner");
        PrefabManager.Instance.AddRouteMapping("PVPDigsiteBanner", "Prefab/Kingdom/PVPDigsiteBanner");
        PrefabManager.Instance.AddRouteMapping("GROUND_GREEN", "Prefab/Kingdom/Map/GROUND_GREEN");

        // The blank tile also routes under Prefab/Tiles, next to the stronghold and alliance
        // building tiles.
        PrefabManager.Instance.AddRouteMapping("tiles_blank", "Prefab/Tiles/tiles_blank");

        // Default asset values are iterated after LoadDefault has filled them in SetupData.
        var it = PVPMapData.DefaultAssets.GetEnumerator();
        while (it.MoveNext())
        {
            PrefabManager.Instance.AddRouteMapping(it.Current.Value, "Prefab/Default/" + it.Current.Value);
        }
    }
#endregion

    /// <summary>
    /// State for FocusTile and BackToOriStats: the saved camera world position and whether a save
    /// is active.
    /// </summary>
    private class CameraPara
    {
        public Vector3 cwpos;
        public float zoom;
        /// <summary>
        /// True between a FocusTile call and the BackToOriStats call that restores the camera.
        /// </summary>
        public bool isreord;
    }
}
