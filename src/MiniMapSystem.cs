/*
 * Runs the mini map as a singleton that Init loads from a prefab and Awake registers. Open pools
 * the kingdom slice prefab, picks a start coordinate and calls LoadKingdom. LoadKingdom sends a
 * wonder map data request for the centre kingdom and its four neighbours, and on success lays out
 * a 3-by-3 block of MiniMapController slices, wires the resource and alliance toggles to the
 * centre slice and hands that slice to the camera. SwitchKingdom repeats the load around another
 * kingdom, and a camera click closes the mini map and jumps the main map to the clicked
 * coordinate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;

public class MiniMapSystem : MonoBehaviour
{
    public const string MINI_MAP_PATH = "Prefab/Kingdom/MiniMap/";

    /// <summary>
    /// Size of one kingdom slice in mini-map units; slices are placed and tiles converted by
    /// multiplying by it.
    /// </summary>
    public readonly static Vector2 Inner = new Vector2(400, 400);
    public readonly static Vector2 Outter = new Vector2(650, 500);

    public MiniMapCamera TheCamera;

    public MiniMapLandMark Yourself;
    public MiniMapLandMark Leader;
    public MiniMapLandMark Member;
    public MiniMapLandMark Fortress;

    /// <summary>
    /// Set by Awake and cleared by Close, so Instance is null while no mini map exists.
    /// </summary>
    private static MiniMapSystem m_Instance = null;
    private List<MiniMapController> m_Controllers = new List<MiniMapController>();
    private GameObjectPool m_Pool = new GameObjectPool();

    /// <summary>
    /// Toggle states outlive a kingdom reload; LoadKingdom republishes them to each new centre
    /// slice.
    /// </summary>
    private bool m_ShowResource = false;
    private bool m_ShowAlliance = false;

    /// <summary>
    /// Each holds only the current centre slice's handler, because LoadKingdom assigns rather than
    /// adds.
    /// </summary>
    System.Action<bool> m_ResourceVisiblityChanged;
    System.Action<bool> m_AllianceVisiblityChanged;

    void Awake()
    {
        m_Instance = this;
    }

    public static MiniMapSystem Instance
    {
        get { return m_Instance; }
    }

    public static void Init()
    {
        // Only instantiates the prefab; the new object becomes reachable through Instance once its
        // Awake runs.
        GameObject system = AssetManager.Instance.HandyLoad("Prefab/Kingdom/MiniMap/MiniMapSystem", null) as GameObject;
        GameObject.Instantiate(system);
    }

    public void Open()
    {
        if (UIManager.inst != null) UIManager.inst.publicHUD.SwitchToPart(GAME_LOCATION.MINI_MAP);

        GameObject child = AssetManager.Instance.HandyLoad("Prefab/Kingdom/MiniMap/MiniMapKingdom", null) as GameObject;
        m_Pool.Initialize(child, gameObject);

        var initCoor = PVPSystem.inst.Map.CurrentKXY;
        // When the current coordinate's kingdom is not active and the coordinate sits on tile
        // column 0 or row 0, the pixel position is moved by a quarter tile (x lowered, y raised)
        // and converted back, and the result replaces the main map's current coordinate before
        // loading.
        if (!PVPMapData.IsKingdomActive(initCoor.K))
        {
            var pixelCoor = PVPMapData.ConvertTileKXYToPixelPosition(initCoor);
            if (initCoor.X == 0)
            {
                pixelCoor.x -= PVPMapData.PixelsPerQuarterTile.x;
            }
            if (initCoor.Y == 0)
            {
                pixelCoor.y += PVPMapData.PixelsPerQuarterTile.y;
            }
            initCoor = PVPMapData.ConvertPixelPositionToTileKXY(pixelCoor);
            PVPSystem.inst.Map.CurrentKXY = initCoor;
        }

        LoadKingdom(initCoor.K, () =>
        {
            // The click handler and starting camera position are set only after the first
            // successful load, so nothing is wired if that request fails.
            TheCamera.OnClicked = OnMiniCameraClicked;
            TheCamera.MoveTo(initCoor.X, initCoor.Y);
        });
    }

    public void Close()
    {
        // Destroy takes effect at the end of the frame, so the slices can still be returned to the
        // pool right after.
        Destroy(gameObject);
        m_Instance = null;
        Clear9Slices();
    }

    public void Show()
    {
        if (UIManager.inst != null) UIManager.inst.publicHUD.SwitchToPart(GAME_LOCATION.MINI_MAP);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowResources()
    {
        m_ShowResource = true;
        PublishResourceVisibilityChangedEvent(m_ShowResource);
    }

    public void HideResources()
    {
        m_ShowResource = false;
        PublishResourceVisibilityChangedEvent(m_ShowResource);
    }

    public void ShowAlliance()
    {
        m_ShowAlliance = true;
        PublishAllianceVisibilityChangedEvent(m_ShowAlliance);
    }

    public void HideAlliance()
    {
        m_ShowAlliance = false;
        PublishAllianceVisibilityChangedEvent(m_ShowAlliance);
    }

    void PublishResourceVisibilityChangedEvent(bool visible)
    {
        if (m_ResourceVisiblityChanged != null)
        {
            // Sends the stored flag, which every caller sets or reads just before publishing.
            m_ResourceVisiblityChanged(m_ShowResource);
        }
    }

    void PublishAllianceVisibilityChangedEvent(bool visible)
    {
        if (m_AllianceVisiblityChanged != null)
        {
            m_AllianceVisiblityChanged(m_ShowAlliance);
        }
    }

    void OnMiniCameraClicked(Coordinate coordinate)
    {
        // Close clears Instance before the main map is shown again.
        Close();

        PVPSystem.inst.Show(true);
        UIManager.inst.publicHUD.SwitchToPart(GAME_LOCATION.KINGDOM);
        if (PVPSystem.IsAvailable)
        {
            PVPSystem.inst.Map.CurrentKXY = coordinate;
            PVPSystem.inst.Map.GotoLocation(coordinate, false);
        }
    }

    void LoadKingdom(int kingdomID, System.Action callback)
    {
        var center = PVPMapData.FindKingdomByID(kingdomID);
        // Neighbours that FindKingdomByLocation does not return are left out of the request and
        // reach UpdateArrow as null, which hides their arrows.
        var left = PVPMapData.FindKingdomByLocation(center.KingdomX - 1, center.KingdomY);
        var right = PVPMapData.FindKingdomByLocation(center.KingdomX + 1, center.KingdomY);
        var top = PVPMapData.FindKingdomByLocation(center.KingdomX, center.KingdomY + 1);
        var bottom = PVPMapData.FindKingdomByLocation(center.KingdomX, center.KingdomY - 1);
        var activeKingdoms = new ActiveKingdom[] { center, left, right, top, bottom };

        ArrayList worldIds = new ArrayList();
        for (int i = 0; i < activeKingdoms.Length; ++i)
        {
            if (activeKingdoms[i] != null)
                worldIds.Add(activeKingdoms[i].WorldID);
        }

        Hashtable postData = new Hashtable();
        postData["world_ids"] = worldIds;
        MessageHub.inst.GetPortByAction("wonder:loadWonderMapData").SendRequest(postData, (bool ret, object data) =>
        {
            // Everything below runs only on success; on failure the previous slices, the camera
            // and the callback stay untouched.
            if (ret)
            {
                var controller = Load9Slices(center.KingdomX, center.KingdomY);
                // Assignment replaces the previous centre slice's handlers, and republishing at
                // once gives the new slice the current toggle state.
                m_ResourceVisiblityChanged = controller.OnResourceVisiblityChanged;
                m_AllianceVisiblityChanged = controller.OnAllianceVisiblityChanged;
                PublishResourceVisibilityChangedEvent(m_ShowResource);
                PublishAllianceVisibilityChangedEvent(m_ShowAlliance);

                // The slice takes the own-world look when it holds the player's city, and shows
                // the Location marker only when it is the kingdom the main map is viewing.
                controller.Activate(center.WorldID == PlayerData.inst.playerCityData.cityLocation.K, center.WorldID == PVPSystem.inst.Map.CurrentKXY.K);
                controller.UpdateArrow(left, right, bottom, top);

                TheCamera.Center = controller;
                TheCamera.Kingdom = center;

                var myActiveKingdom = PVPMapData.FindKingdomByID(PlayerData.inst.playerCityData.cityLocation.K);
                // Every slice, diagonals included, is checked, so whichever one holds the player's
                // kingdom shows the own-world look.
                for (int i = 0; i < m_Controllers.Count; ++i)
                {
                    m_Controllers[i].MarkMyKingdom(myActiveKingdom);
                }

                if (callback != null)
                {
                    callback();
                }

            }
        }, true);
    }

    public void SwitchKingdom(ActiveKingdom kingdom)
    {
        // Offsets are taken before loading because LoadKingdom replaces TheCamera.Kingdom before
        // it runs the callback.
        int OffsetX = kingdom.KingdomX - TheCamera.Kingdom.KingdomX;
        int OffsetY = kingdom.KingdomY - TheCamera.Kingdom.KingdomY;
        LoadKingdom(kingdom.WorldID, () =>
        {
            // The camera target is a tile in the new kingdom shifted by the direction of travel:
            // moving one kingdom right gives OffsetX 1 and tile (340, 1280), and moving one up
            // gives OffsetY 1 and tile (640, 2130).
            Vector2 targetPos = MiniMapController.ConvertKXYToWorldPoint(kingdom.KingdomX, kingdom.KingdomY, 640 - 300 * OffsetX, 1280 + 850 * OffsetY);
            TheCamera.SwitchKingdom(targetPos, null);
        });
    }

    MiniMapController Load9Slices(int KingdomX, int KingdomY)
    {
        // Releasing first keeps m_Controllers at exactly nine slices after each load.
        Clear9Slices();

        MiniMapController controller0 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller1 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller2 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller3 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller4 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller5 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller6 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller7 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();
        MiniMapController controller8 = m_Pool.AddChild(gameObject).GetComponent<MiniMapController>();

        // The order is centre, left, right, top, bottom, then the four diagonals; index 0 is the
        // centre slice returned to LoadKingdom.
        controller0.Reset(KingdomX, KingdomY);
        controller1.Reset(KingdomX - 1, KingdomY);
        controller2.Reset(KingdomX + 1, KingdomY);
        controller3.Reset(KingdomX, KingdomY + 1);
        controller4.Reset(KingdomX, KingdomY - 1);
        controller5.Reset(KingdomX - 1, KingdomY + 1);
        controller6.Reset(KingdomX + 1, KingdomY + 1);
        controller7.Reset(KingdomX - 1, KingdomY - 1);
        controller8.Reset(KingdomX + 1, KingdomY - 1);

        m_Controllers.Add(controller0);
        m_Controllers.Add(controller1);
        m_Controllers.Add(controller2);
        m_Controllers.Add(controller3);
        m_Controllers.Add(controller4);
        m_Controllers.Add(controller5);
        m_Controllers.Add(controller6);
        m_Controllers.Add(controller7);
        m_Controllers.Add(controller8);

        return controller0;
    }

    void Clear9Slices()
    {
        foreach (var controller in m_Controllers)
        {
            m_Pool.Release(controller.gameObject);
        }
        m_Controllers.Clear();
    }
}
