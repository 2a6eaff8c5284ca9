/*
 * Keeps the PVP world map's shared state: the tile set, map sizes, the list of active kingdoms,
 * and the conversions between screen space, pixel space, world tile coordinates and per-kingdom
 * (K, X, Y) coordinates. A lazily created singleton forwards viewport, center and cull calls to a
 * block agent and a kingdom agent, and finds tiles through the block agent. It also routes server
 * map updates and database change events to the affected tiles. The static loaders fill the
 * tileset and the kingdom list, and LoadTileSet sizes the world from the kingdom count, so
 * LoadKingdom must run before it. Initialize must run before any member that uses the block agent
 * without a null check.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One live kingdom from the server list, identified by its helix-array world ID; its grid position
/// and pixel origin are worked out again from that ID on each read.
/// </summary>
public class ActiveKingdom
{
    /// <summary>
    /// World ID that marks a record as not usable; Decode rejects any entry that ends up with this
    /// ID.
    /// </summary>
    public const int INVALID_ID = 0;

    public int WorldID;

    public int Hot; // How many players playing on this kingdom

    public ActiveKingdom()
    {
    }

    /// <summary>
    /// Fills WorldID and Hot from a Hashtable through DatabaseTools.UpdateData. It returns false
    /// for any other input type and for an ID still equal to INVALID_ID, and LoadKingdom only keeps
    /// entries that return true.
    /// </summary>
    public bool Decode(object orgData)
    {
        Hashtable data = orgData as Hashtable;

        if (data == null)
            return false;

        DB.DatabaseTools.UpdateData(data, "world_id", ref WorldID);
        DB.DatabaseTools.UpdateData(data, "hot", ref Hot);

        return WorldID != INVALID_ID;
    }

    /// <summary>
    /// Kingdom grid column, found by mapping WorldID through the helix array; KingdomY reads the
    /// row the same way.
    /// </summary>
    public int KingdomX
    {
        get
        {
            WorldCoordinate coord = HelixArrayCalaculater.GetCoordinate(WorldID);
            return coord.X;
        }
    }

    public int KingdomY
    {
        get
        {
            WorldCoordinate coord = HelixArrayCalaculater.GetCoordinate(WorldID);
            return coord.Y;
        }
    }

    /// <summary>
    /// Pixel position of this kingdom's origin, which is its grid position times PixelsPerKingdom.
    /// </summary>
    public Vector2 pixelOrigin
    {
        get
        {
            WorldCoordinate coord = HelixArrayCalaculater.GetCoordinate(WorldID);
            return PVPMapData.CalculateKingdomPixelOrigin(coord.X, coord.Y);
        }
    }
}

//----------------
public class PVPMapData
{
    /// <summary>
    /// Raised by the Publish methods when the block agent fires the callbacks wired in Initialize;
    /// ClearListeners drops every subscriber.
    /// </summary>
    public event Action onRequestKingdomBlock;
    public event Action onEnterKingdomBlock;
    
    public const string UploadTileset = "master_tileset.json";
    public const string TilesetFileName = "TextAsset/Kingdom/master_tileset";
    public const string DefaultFileName = "TextAsset/Kingdom/default_tileset";

    public const string MARCH_LAYER_NAME = "March";

    /// <summary>
    /// The march path draws just below the troops, and both draw just below the UI.
    /// </summary>
    public const int MARCH_PATH_SORTING_ORDER = 29998;
    public const int MARCH_TROOPS_SORTING_ORDER = 29999;
    public const int UI_SORTING_ORDER = 30000;

    /// <summary>
    /// Stays null until Initialize runs, so UpdateCenter, UpdateViewport, CullAndShow, IsLoaded,
    /// ClearBlocks and Dispose all need Initialize first, while the lookup methods check for null
    /// and return null.
    /// </summary>
    private BlockAgent m_BlockAgent;
    
    public static int BlankID = -1;
    /// <summary>
    /// Default sizes used until LoadTileSet replaces them. PixelsPerBlock is 0.5*32*300 = 4800 by
    /// 0.5*64*150 = 4800, PixelsPerKingdom is 4800*40 = 192000 on each axis, and TilesPerKingdom is
    /// 1280 by 2560.
    /// </summary>
    public static Vector2 WorldSize = new Vector2(4,4);
    public static Rect WorldDimension = new Rect();
    public static Vector2 BlocksPerKingdom = new Vector2(40, 40);
    public static Vector2 TilesPerBlock = new Vector2(32, 64);
    public static Vector2 PixelsPerTile = new Vector2(300, 150); 
    /// <summary>
    /// Half of PixelsPerTile on each axis; one world-coordinate step moves this far, so
    /// neighbouring diamond tiles overlap by half a tile.
    /// </summary>
    public static Vector2 PixelsPerQuarterTile = new Vector2(150, 75); 
    public static Vector2 PixelsPerBlock = new Vector2(0.5f * TilesPerBlock.x * PixelsPerTile.x, 0.5f * TilesPerBlock.y * PixelsPerTile.y); 
    public static Vector2 PixelsPerKingdom = new Vector2(PixelsPerBlock.x * BlocksPerKingdom.x, PixelsPerBlock.y * BlocksPerKingdom.y);
    public static Vector2 TilesPerKingdom = new Vector2(TilesPerBlock.x * BlocksPerKingdom.x, TilesPerBlock.y * BlocksPerKingdom.y); 
    public static Vector2 TilesPerWorld = new Vector2(TilesPerKingdom.x * WorldSize.x, TilesPerKingdom.y * WorldSize.y);

    /// <summary>
    /// Tile definitions keyed by tile ID, plus the first definition found for each of five tile
    /// types; both are rebuilt by LoadTileSet.
    /// </summary>
    public static Dictionary<long, TileDefinition> Tileset = new Dictionary<long, TileDefinition>();
    public static Dictionary<TileType, TileDefinition> TileTypes = new Dictionary<TileType, TileDefinition>();
    public static Dictionary<int, string> DefaultAssets = new Dictionary<int, string>();

    /// <summary>
    /// Kingdoms keyed by WorldID. KingdomCapacity is read from the server's "count", and
    /// KingdomCount holds the highest WorldID loaded, not the number of entries.
    /// </summary>
    public static Dictionary<int, ActiveKingdom> ActiveKingdoms = new Dictionary<int, ActiveKingdom>(); 
    public static int KingdomCapacity = 0;
    public static int KingdomCount = 0;

    private PVPMapData(){}
    
    static private PVPMapData m_Instance = null;

    /// <summary>
    /// Unlike the block agent, this one exists as soon as the singleton does.
    /// </summary>
    private KingdomAgent m_KingdomAgent = new KingdomAgent();

    static public PVPMapData Instance
    {
        get
        {
            // Built on first read; the private constructor leaves this property as the only way to
            // get an instance.
            if (m_Instance == null) { m_Instance = new PVPMapData(); }
            return m_Instance;
        }
    }

    /// <summary>
    /// Applies server tile updates, where each entry is a Hashtable whose values are strings. A
    /// missing world_id means kingdom 1 and a missing map_x or map_y means 0. Entries that are not
    /// Hashtables, or that land outside any loaded block, are skipped.
    /// </summary>
    public void SetKingdomMap(object data)
    {
        ArrayList map_list = data as ArrayList;

        if (map_list == null)
            return;
            
        foreach(object m in map_list)
        {
            Hashtable tile = m as Hashtable;
            if(tile != null)
            {
                int worldId = 1;
                if (tile.ContainsKey("world_id"))
                {
                    worldId = int.Parse(tile["world_id"] as string);
                }
                    
                int mapX = 0;
                if (tile.ContainsKey ("map_x"))
                    mapX = int.Parse (tile ["map_x"] as string);
                int mapY = 0;
                if (tile.ContainsKey ("map_y"))
                    mapY = int.Parse (tile ["map_y"] as string);
                
                TileData tileData = GetTileAt (worldId, mapX, mapY);
                if (tileData != null) {
                    // Server data goes in before Show, so the tile is drawn with the new state.
                    tileData.UpdateServerData (tile);
                    tileData.Show();                    
                }
            }
        }
    }

    /// <summary>
    /// Resets the listed tiles to plain terrain. The foreach casts every element to Hashtable, and
    /// map_x and map_y must be present here, with no defaults.
    /// </summary>
    public void DeleteKingdomMap(object data)
    {
        ArrayList list = data as ArrayList;

        if (list == null)
            return;

        foreach (Hashtable ht in list)
        {
            int worldId = 1;
            if (ht.ContainsKey("world_id"))
            {
                worldId = int.Parse(ht["world_id"] as string);
            }

            int mapX = int.Parse(ht["map_x"] as string);
            int mapY = int.Parse(ht["map_y"] as string);

            TileData tileData = GetTileAt(worldId, mapX, mapY);
            if (tileData != null)
            {
                // When either reference key is present, ResetToTerrain is told to keep the tile's
                // reference.
                bool keep = ht.ContainsKey("X_REF") || ht.ContainsKey("Y_REF");
                tileData.ResetToTerrain(keep);
            }
        }
    }

    /// <summary>
    /// Both agents get the same center; the block agent goes first.
    /// </summary>
    public void UpdateCenter(WorldCoordinate worldCoords)
    {
        m_BlockAgent.UpdateCenter(worldCoords);
        m_KingdomAgent.UpdateCenter(worldCoords);
    }

    /// <summary>
    /// Converts a (K, X, Y) location to world coordinates through its pixel position, then asks the
    /// block agent.
    /// </summary>
    public bool NeedRequestEnterKingdom(Coordinate location)
    {
        WorldCoordinate worldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
        return NeedRequestEnterKingdom(worldCoords);
    }

    public bool NeedRequestEnterKingdom(WorldCoordinate worldCoords)
    {
        return m_BlockAgent.NeedRequestEnterKingdom(worldCoords);
    }

    public void UpdateViewport(Rect viewport)
    {
        m_BlockAgent.UpdateViewport(viewport);
        m_KingdomAgent.UpdateViewport(viewport);
    }

    public void CullAndShow()
    {
        m_BlockAgent.CullAndShow();
        m_KingdomAgent.CullAndShow();
    }

    public void UpdateUI()
    {
        if (m_BlockAgent != null)
        {
            m_BlockAgent.UpdateUI();
        }
    }

    /// <summary>
    /// Looks up the block that holds the tile, then asks that block for the tile; this returns null
    /// when the block agent or block is missing.
    /// </summary>
    public TileData GetTileAt(Coordinate loc)
    {
        return GetTileAt(loc.K, loc.X, loc.Y);
    }

    public TileData GetTileAt(int k, int x, int y)
    {
        BlockData blockData = GetBlockAt(k, x, y);
        if (blockData != null)
        {
            return blockData.GetTileAt(k, x, y);
        }
        return null;
    }

    /// <summary>
    /// Follows one reference hop inside the same kingdom. For example, if tile (5, 10, 12) has
    /// ReferenceX 9 and ReferenceY 11, this returns tile (5, 9, 11). When either reference is -1,
    /// or the tile is missing, it returns the first lookup unchanged.
    /// </summary>
    public TileData GetReferenceAt(int k, int x, int y)
    {
        TileData tile = GetTileAt(k, x, y);
        if (tile != null && tile.ReferenceX != -1 && tile.ReferenceY != -1)
        {
            return GetTileAt(k, tile.ReferenceX, tile.ReferenceY);
        }
        return tile;
    }

    public TileData GetReferenceAt(Coordinate loc)
    {
        return GetReferenceAt(loc.K, loc.X, loc.Y);
    }
    

    /// <summary>
    /// These three searches go to the block agent and return null until Initialize has created it.
    /// </summary>
    public TileData GetSingleNearFarmOrSwamill(Coordinate location)
    {
        if (m_BlockAgent != null)
        {
            return m_BlockAgent.GetSingleNearFarmOrSwamill(location);
        }

        return null;
    }

    public TileData GetSingleNearMonster(Coordinate location)
    {
        if (m_BlockAgent != null)
        {
            return m_BlockAgent.GetSingleNearMonster(location);
        }

        return null;
    }

    public TileData GetNearEmptyTileForCity(Coordinate location, bool ignoreWonderArea)
    {
        if (m_BlockAgent != null)
        {
            return m_BlockAgent.GetNearEmptyTileForCity(location, ignoreWonderArea);
        }

        return null;
    }

    
    /// <summary>
    /// Reads the block agent directly, so it needs Initialize first.
    /// </summary>
    public bool IsLoaded
    {
        get
        {
            return m_BlockAgent.IsLoaded;
        }
    }

    /// <summary>
    /// Makes a new block agent and wires its callbacks to the public events, then subscribes to the
    /// database change events. Dispose removes the same handlers in the same pairs.
    /// </summary>
    public void Initialize()
    {
        m_BlockAgent = new BlockAgent();
        m_BlockAgent.onEnterKingdomBlock = PublishEnterKingdomBlock;
        m_BlockAgent.onRequestKingdomBlock = PublishRequestKingdomBlock;
        DB.DBManager.inst.DB_City.onDataChanged += OnCityDataChanged;
        DB.DBManager.inst.DB_ZoneBorder.onCreated += OnFortressBorderUpdated;
        DB.DBManager.inst.DB_ZoneBorder.onUpdated += OnFortressBorderUpdated;
        DB.DBManager.inst.DB_AllianceFortress.onDataRemoved += OnFortressDataRemoved;
        DB.DBManager.inst.DB_AllianceFortress.onDataUpdate += OnFortressUpdated;
        DB.DBManager.inst.DB_AllianceHospital.onDataChanged += OnHospitalDataChanged;
        DB.DBManager.inst.DB_AllianceBoss.onDataChanged += OnBossDataChanged;
        DB.DBManager.inst.DB_AllianceTemple.onDataChanged += OnTempleDataChanged;
    }

    /// <summary>
    /// Clears outside subscribers only; the block agent's callbacks and the database handlers stay
    /// connected.
    /// </summary>
    public void ClearListeners()
    {
        onRequestKingdomBlock = null;
        onEnterKingdomBlock = null;
    }

    /// <summary>
    /// Disposes both agents and unsubscribes every handler added in Initialize, then forces a
    /// garbage collection and unloads unused Unity assets so the released map objects can be freed.
    /// </summary>
    public void Dispose()
    {
        m_BlockAgent.Dispose(true);
        m_KingdomAgent.Dispose();
        DB.DBManager.inst.DB_City.onDataChanged -= OnCityDataChanged;
        DB.DBManager.inst.DB_ZoneBorder.onCreated -= OnFortressBorderUpdated;
        DB.DBManager.inst.DB_ZoneBorder.onUpdated -= OnFortressBorderUpdated;
        DB.DBManager.inst.DB_AllianceFortress.onDataRemoved -= OnFortressDataRemoved;
        DB.DBManager.inst.DB_AllianceFortress.onDataUpdate -= OnFortressUpdated;
        DB.DBManager.inst.DB_AllianceHospital.onDataChanged -= OnHospitalDataChanged;
        DB.DBManager.inst.DB_AllianceBoss.onDataChanged -= OnBossDataChanged;
        DB.DBManager.inst.DB_AllianceTemple.onDataChanged -= OnTempleDataChanged;

        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Unlike Dispose, this keeps the block agent object and all event subscriptions, and only
    /// passes false to the agent's Dispose.
    /// </summary>
    public void ClearBlocks()
    {
        m_BlockAgent.Dispose(false);
    }

    /// <summary>
    /// The null check covers the case of no subscribers, since raising an empty event would throw.
    /// </summary>
    private void PublishEnterKingdomBlock()
    {
        if (onEnterKingdomBlock != null)
            onEnterKingdomBlock();
    }

    private void PublishRequestKingdomBlock()
    {
        if (onRequestKingdomBlock != null)
            onRequestKingdomBlock();
    }

    private void OnTempleDataChanged(DB.AllianceTempleData templeData)
    {
        if (templeData != null)
        {
            TileData tileData = GetTileAt(templeData.Location);
            if (tileData != null)
            {
                tileData.UpdateUI();
            }
        }
    }

    /// <summary>
    /// Looks the city up by ID and refreshes effects and UI on the tile view at the city's
    /// location.
    /// </summary>
    private void OnCityDataChanged(long cityid)
    {
        DB.CityData cityData = DB.DBManager.inst.DB_City.Get(cityid);
        PVPTile pvpTile = GetPVPTile(cityData.cityLocation);
        if (pvpTile != null)
        {
            pvpTile.UpdateVFX ();
            pvpTile.UpdateUI();
        }
    }

    private void OnFortressBorderUpdated(DB.ZoneBorderData borderData)
    {
        TileData tileData = GetTileAt(borderData.Location);
        if (tileData != null)
        {
            tileData.BuildZoneBorderMesh(borderData);
        }
    }

    private void OnFortressUpdated(DB.AllianceFortressData fortressData)
    {
        TileData tileData = GetTileAt(fortressData.Location);
        if (tileData != null)
        {
            tileData.UpdateUI();
        }
    }

    private void OnHospitalDataChanged(DB.AllianceHospitalData hospitalData)
    {
        TileData tileData = GetTileAt(hospitalData.Location);
        if (tileData != null)
        {
            tileData.UpdateUI();
        }
    }

    
    /// <summary>
    /// The boss record passed in is not read; the tile refreshed is the one at the alliance
    /// portal's location, when a portal record exists.
    /// </summary>
    private void OnBossDataChanged(DB.AllianceBossData bossData)
    {
        DB.AlliancePortalData portalData = DB.DBManager.inst.DB_AlliancePortal.GetAlliancePortalData();
        if (portalData != null)
        {
            TileData tileData = GetTileAt(portalData.Location);
            if (tileData != null)
            {
                tileData.UpdateUI();
            }
        }
    }

    /// <summary>
    /// Lets the tile at the removed fortress's location tear down its fortress state.
    /// </summary>
    private void OnFortressDataRemoved(DB.AllianceFortressData fortressData)
    {
        TileData tileData = GetTileAt(fortressData.Location);
        
        if (tileData != null)
        {
            tileData.OnDestroyFortress();
        }
    }
    
    /// <summary>
    /// Returns the visual object of the tile at a (K, X, Y) location, or null when the tile is not
    /// loaded.
    /// </summary>
    public PVPTile GetPVPTile(Coordinate location)
    {
        TileData tileData = GetTileAt(location);
        if (tileData != null)
        {
            return tileData.TileView;
        }

        return null;
    }

    public BlockData GetBlockAt(Coordinate location)
    {
        return GetBlockAt(location.K, location.X, location.Y);
    }

    /// <summary>
    /// Turns a pixel point into (K, X, Y) and looks up the block that holds it.
    /// </summary>
    private BlockData GetBlockAt(Vector2 point)
    {
        Coordinate loc = PVPMapData.ConvertPixelPositionToTileKXY(point);
        return GetBlockAt(loc);
    }

    private BlockData GetBlockAt(int k, int x, int y)
    {
        if (m_BlockAgent != null)
        {
            return m_BlockAgent.GetBlockAt(k, x, y);
        }
        
        return null;
    }

    /// <summary>
    /// Rebuilds DefaultAssets from a JSON object of string to string, keeping only keys that parse
    /// as integers.
    /// </summary>
    public static void LoadDefault()
    {
        DefaultAssets = new Dictionary<int, string>();
        TextAsset fileData = AssetManager.Instance.HandyLoad(PVPMapData.DefaultFileName, typeof(TextAsset)) as TextAsset;

        var result = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<Dictionary<string, string>>(fileData.text);
        var enumerator = result.GetEnumerator();

        while (enumerator.MoveNext())
        {
            int resultID = 0;

            if (Int32.TryParse(enumerator.Current.Key, out resultID))
            {
                PVPMapData.DefaultAssets.Add(resultID, enumerator.Current.Value);
            }
        }
    }
    
    /// <summary>
    /// Loads the master tileset JSON and replaces the block and kingdom sizes and the tile
    /// definitions. It ends by sizing the world from KingdomCount, which is 0 before any
    /// LoadKingdom and then gives an empty Rect and a WorldSize of (0, 0).
    /// </summary>
    public static void LoadTileSet()
    {
        Tileset.Clear();
        TileTypes.Clear();
        
        TextAsset fileData = AssetManager.Instance.HandyLoad(PVPMapData.TilesetFileName, typeof(TextAsset)) as TextAsset;
        string s = fileData.text;

        if (s == null)
        {
            return;
        }

        Hashtable data = Utils.Json2Object(s, true) as Hashtable;

        if (data == null)
            return;

        // Every number in this JSON is read as a string and parsed.
        BlankID = int.Parse(data["BLANK_TILE"] as string);

        //Parsing Tileset
        Hashtable tiles = data["TILES"] as Hashtable;
        Hashtable chunks = data["CHUNKS"] as Hashtable;
        
        // CHUNKS gives blocks per kingdom and TILES gives tiles per block; PixelsPerTile and
        // PixelsPerQuarterTile are not changed by the file.
        BlocksPerKingdom = new Vector2(int.Parse(chunks["CHUNKS_X"] as string), int.Parse(chunks["CHUNKS_Y"] as string));
        TilesPerBlock = new Vector2(int.Parse(tiles["TILES_X"] as string), int.Parse(tiles["TILES_Y"] as string));
        
        // Gives the same result as the static default formula, since each quarter-tile size is
        // half the matching tile size.
        PixelsPerBlock = new Vector2(TilesPerBlock.x * PixelsPerQuarterTile.x, TilesPerBlock.y * PixelsPerQuarterTile.y);
        PixelsPerKingdom = new Vector2(PixelsPerBlock.x * BlocksPerKingdom.x, PixelsPerBlock.y * BlocksPerKingdom.y);
        TilesPerKingdom = new Vector2(TilesPerBlock.x * BlocksPerKingdom.x, TilesPerBlock.y * BlocksPerKingdom.y); 

        ArrayList file = data["TILESET"] as ArrayList;
        
        for (int i=0; i<file.Count; ++i)
        {
            Hashtable item = file[i] as Hashtable;
            var name = I2.Loc.ScriptLocalization.Get(item ["NAME"] as string, true);
            var prefab = item ["PREFAB"] as string;
            var key = long.Parse(item ["ID"] as string);
            // TILE_TYPE is parsed as a long and cast to the enum; NAME is a localization key
            // turned into display text.
            var tileType = (TileType)long.Parse(item["TILE_TYPE"] as string);

            TileDefinition def = new TileDefinition{ID = key, PrefabName = prefab, Name = name, TileType = tileType};
            def.UpdatePrefab();
            Tileset.Add(key, def);
        }

        // FirstOrDefault picks the first matching definition in dictionary order, and stores null
        // for a type that no tile uses.
        TileTypes.Add(TileType.Camp, LinqFaker.FirstOrDefault<TileDefinition>(Tileset.Values, t => t.TileType == TileType.Camp));
        TileTypes.Add(TileType.Resource1, LinqFaker.FirstOrDefault<TileDefinition>(Tileset.Values, t => t.TileType == TileType.Resource1));
        TileTypes.Add(TileType.Resource2, LinqFaker.FirstOrDefault<TileDefinition>(Tileset.Values, t => t.TileType == TileType.Resource2));
        TileTypes.Add(TileType.Resource3, LinqFaker.FirstOrDefault<TileDefinition>(Tileset.Values, t => t.TileType == TileType.Resource3));
        TileTypes.Add(TileType.Resource4, LinqFaker.FirstOrDefault<TileDefinition>(Tileset.Values, t => t.TileType == TileType.Resource4));

        // WorldSize takes the width and height of the kingdom-grid bounding box, so TilesPerWorld
        // covers that whole box.
        WorldDimension = CalculateWorldSize(KingdomCount);
        WorldSize = new Vector2(WorldDimension.width, WorldDimension.height);
        TilesPerWorld = new Vector2(TilesPerKingdom.x * WorldSize.x, TilesPerKingdom.y * WorldSize.y);
    }

    public static void UnloadTileSet()
    {
        foreach (KeyValuePair<long, TileDefinition> kvp in Tileset)
        {
            kvp.Value.UnloadPrefab();
        }

        foreach (KeyValuePair<TileType, TileDefinition> kvp in TileTypes)
        {
            kvp.Value.UnloadPrefab();
        }
    }

    /// <summary>
    /// Finds the bounding box, in kingdom-grid units, of all helix IDs up to maxID. It only needs
    /// maxID itself plus the corner IDs of its own ring and the ring inside it, because those
    /// extreme points set the box.
    /// </summary>
    private static Rect CalculateWorldSize(int maxID)
    {
        if (maxID < 1)
            return new Rect();

        int maxLoopIndex = HelixArrayCalaculater.GetLoopIndex(maxID);
        List<int> corners = new List<int>();

        // maxID is added directly since GetCorners only adds IDs strictly below maxID.
        corners.Add(maxID); // in case of maxID is not a corner-ID. It might not be a corner.
        GetCorners(maxLoopIndex - 1, maxID, corners);
        GetCorners(maxLoopIndex, maxID, corners);

        int minX = int.MaxValue;
        int minY = int.MaxValue;
        int maxX = int.MinValue;
        int maxY = int.MinValue;
        for (int i = 0; i < corners.Count; i++)
        {
            WorldCoordinate coord = HelixArrayCalaculater.GetCoordinate(corners[i]);
            int x = coord.X;
            int y = coord.Y;

            if (x < minX)
                minX = x;

            if (x > maxX)
                maxX = x;

            if (y < minY)
                minY = y;

            if (y > maxY)
                maxY = y;
        }

        // The box counts kingdoms inclusively: the width is maxX+1-minX and the height is
        // maxY-(minY-1). For corners spanning x -1..1 and y -1..1, this gives a 3 by 3 box.
        Rect dim = new Rect();
        dim.xMin = minX;
        dim.xMax = maxX + 1;
        dim.yMin = minY - 1; // we need to start from top of the world, and the top y is negative.
        dim.yMax = maxY;
        return dim;
    }

    /// <summary>
    /// Adds to corners the four ring-corner IDs of the given ring that are below maxID. Ring 0
    /// holds only ID 1, and a negative ring adds nothing.
    /// </summary>
    private static void GetCorners(int loopIndex, int maxID, List<int> corners)
    {
        if (loopIndex < 0)
            return;
        
        if (loopIndex == 0)
        {
            if (1 < maxID)
                corners.Add(1);
            return;
        }

        // Find out 4 corners
        int maxLevelEdgeValue = HelixArrayCalaculater.GetEdgeCount(loopIndex);
        // The corners step back from the square of the edge count by edge-1 each time. For an edge
        // count of 3, that gives 9, 7, 5 and 3.
        long topLeftCornerValue = maxLevelEdgeValue * maxLevelEdgeValue;
        long bottomLeftCornerValue = topLeftCornerValue - (maxLevelEdgeValue - 1);
        long bottomRightCornerValue = bottomLeftCornerValue - (maxLevelEdgeValue - 1);
        long topRightCornerValue = bottomRightCornerValue - (maxLevelEdgeValue - 1);

        if (topLeftCornerValue < maxID)
            corners.Add((int)topLeftCornerValue);

        if (bottomLeftCornerValue < maxID)
            corners.Add((int)bottomLeftCornerValue);

        if (bottomRightCornerValue < maxID)
            corners.Add((int)bottomRightCornerValue);

        if (topRightCornerValue < maxID)
            corners.Add((int)topRightCornerValue);
    }

    /// <summary>
    /// Replaces ActiveKingdoms from the server's "list". A non-Hashtable input only clears the list
    /// and leaves KingdomCapacity and KingdomCount unchanged.
    /// </summary>
    public static void LoadKingdom(object orgData)
    {
        ActiveKingdoms.Clear();

        Hashtable data = orgData as Hashtable;
        if (data == null)
            return;

        KingdomCapacity = 0;
        DB.DatabaseTools.UpdateData(data, "count", ref KingdomCapacity);
        ArrayList worlds = data["list"] as ArrayList;

        if (worlds == null)
            return;

        // Starts at int.MinValue, so an empty list or a list with no valid entries leaves it
        // there, and IsKingdomActive then returns false for every ID.
        KingdomCount = int.MinValue;
        for (int i = 0; i < worlds.Count; i++)
        {
            ActiveKingdom kd = new ActiveKingdom();
            if (kd.Decode(worlds[i]))
            {
                // Dictionary.Add rejects a repeated key, so each WorldID must appear only once in
                // the list.
                ActiveKingdoms.Add(kd.WorldID, kd);
                KingdomCount = Math.Max(KingdomCount, kd.WorldID);
            }
        }
    }
    
    /// <summary>
    /// Divides a Unity world position by tileMapScale to get pixels, then picks the tile. Unlike
    /// the reverse conversions, this needs GameEngine.Instance to exist.
    /// </summary>
    public static WorldCoordinate ConvertWorldPositionToWorldCoordinate (Vector3 point)
    {
        float div = 1 /  GameEngine.Instance.tileMapScale;
        point = div * point;
        return ConvertPixelPositionToWorldCoordinate(new Vector2(point.x, point.y));
    }

    /// <summary>
    /// Picks the diamond tile under a pixel. Tile (X, Y) is centered at pixel (150X, -75Y), so Y
    /// grows downward. Every returned coordinate has an even X+Y.
    /// </summary>
    public static WorldCoordinate ConvertPixelPositionToWorldCoordinate (Vector2 pixelPosition)
    {
        // Scales the pixel position to half-tile units, with x steps of 150 and y steps of 75.
        float rough_worldx = 2 * pixelPosition.x / PixelsPerTile.x;
        float rough_worldy = 2 * pixelPosition.y / PixelsPerTile.y;

        // Floor on x and ceiling on y give the left and top corners of the half-tile cell, because
        // screen y is negative going down.
        int worldx = Mathf.FloorToInt(rough_worldx);
        int worldy = Mathf.CeilToInt(rough_worldy);

        // Cell parity decides which diagonal splits the cell between its two candidate tile
        // centers.
        if (((worldx & 1) ^ (worldy & 1)) == 1) 
        {
            float sum = worldy + worldx;
            if (rough_worldy > -rough_worldx + sum) {
                return new WorldCoordinate(worldx + 1, -worldy);
            } else {
                return new WorldCoordinate(worldx, 1 - worldy);
            }
        } 
        else 
        {
            // Same-parity cells split along a rising diagonal. For example, pixel (100, -30) gives
            // rough (0.667, -0.4) and cell (0, 0). Since -0.4 is not above -0.333, the result is
            // (1, 1), whose center (150, -75) is nearer than (0, 0).
            float diff = worldy - (worldx + 1);
            if (rough_worldy > rough_worldx + diff)
            {
                return new WorldCoordinate(worldx, -worldy);
            } 
            else 
            {
                return new WorldCoordinate(worldx + 1, 1 - worldy);
            }
        }
    }
    
    /// <summary>
    /// The Vector3 is narrowed to Vector2 on the call, so z is ignored.
    /// </summary>
    public static Coordinate ConvertPixelPositionToTileKXY(Vector3 pixelPosition)
    {
        WorldCoordinate worldCoords = ConvertPixelPositionToWorldCoordinate(pixelPosition);
        return ConvertWorldCoordinateToKXY(worldCoords);
    }

    public static Coordinate ConvertWorldCoordinateToKXY(WorldCoordinate worldCoords)
    {
        // Goes from world coordinates to pixels to the kingdom grid, then through the helix array
        // to the kingdom ID K. X and Y are offsets from the kingdom's origin tile.
        WorldCoordinate kingdomkCoordinate = CalculateKingdomCoordinate(worldCoords);
        int k = HelixArrayCalaculater.GetIndex(kingdomkCoordinate.X, kingdomkCoordinate.Y);
        WorldCoordinate kingdomOriginWC = CalculateKingdomOriginWorldCoordinate(kingdomkCoordinate.X, kingdomkCoordinate.Y); // Find the virutal-origin of the kingdom
        int x = worldCoords.X - kingdomOriginWC.X;
        int y = worldCoords.Y - kingdomOriginWC.Y;
        return new Coordinate(k, x, y);
    }

    /// <summary>
    /// The kingdom's top-left corner in pixels; with the default sizes, kingdom (1, 0) starts at
    /// (192000, 0).
    /// </summary>
    public static Vector2 CalculateKingdomPixelOrigin(int kingdomX, int kingdomY)
    {
        return new Vector2(kingdomX * PixelsPerKingdom.x, kingdomY * PixelsPerKingdom.y);
    }

    /// <summary>
    /// With the default sizes, the corner lies on a tile center, so kingdom (kx, ky) has origin
    /// tile (1280kx, -2560ky).
    /// </summary>
    public static WorldCoordinate CalculateKingdomOriginWorldCoordinate(int kingdomX, int kingdomY)
    {
        Vector2 kingdomPixOrigin = CalculateKingdomPixelOrigin(kingdomX, kingdomY);
        return ConvertPixelPositionToWorldCoordinate(kingdomPixOrigin);
    }

    public static WorldCoordinate CalculateKingdomCoordinate(WorldCoordinate worldCoords)
    {
        Vector3 tilePosition = PVPMapData.ConvertWorldCoordinateToPixelPosition(worldCoords);
        return CalculateKingdomCoordinate(tilePosition);
    }

    public static WorldCoordinate CalculateKingdomCoordinate(Vector3 pixelPosition)
    {
        float kingdomXF = pixelPosition.x / PixelsPerKingdom.x;
        float kingdomYF = pixelPosition.y / PixelsPerKingdom.y;
        // Floor on x and ceiling on y match the kingdom origin at the top-left corner. Pixel
        // (200000, -10000) falls in kingdom (1, 0).
        return new WorldCoordinate(Mathf.FloorToInt(kingdomXF), Mathf.CeilToInt(kingdomYF));
    }
    
    /// <summary>
    /// Exact inverse of the tile picking for coordinates with an even X+Y.
    /// </summary>
    public static Vector3 ConvertWorldCoordinateToPixelPosition (WorldCoordinate worldCoords)
    {
        float worldX = PixelsPerQuarterTile.x * worldCoords.X;
        float worldY = -PixelsPerQuarterTile.y * worldCoords.Y;

        return new Vector3(worldX, worldY, 0);
    }

    /// <summary>
    /// Falls back to a scale of 0.01 when there is no GameEngine instance.
    /// </summary>
    public static Vector3 ConvertWorldCoordinateToWorldPosition(WorldCoordinate worldCoords)
    {
        float scale = 0.01f; // default scale
        if (GameEngine.Instance != null)
        {
            scale = GameEngine.Instance.tileMapScale;
        }

        Vector3 point = ConvertWorldCoordinateToPixelPosition(worldCoords);
        return (point * scale);
    }

    /// <summary>
    /// Goes through pixel space so the result matches the grid used by
    /// ConvertPixelPositionToWorldCoordinate.
    /// </summary>
    public static WorldCoordinate ConvertTileKXYToWorldCoordinate(Coordinate KXY)
    {
        Vector3 pt = ConvertTileKXYToPixelPosition(KXY);
        return PVPMapData.ConvertPixelPositionToWorldCoordinate(pt);
    }

    public static Coordinate ConvertWorldPositionToTileKXY (Vector3 point)
    {
        float div = 1 /  GameEngine.Instance.tileMapScale;
        point = div * point;
        return PVPMapData.ConvertPixelPositionToTileKXY(new Vector2(point.x, point.y));
    }

    /// <summary>
    /// Adds the tile's quarter-tile offset to its kingdom's pixel origin; y is subtracted because
    /// local Y grows downward.
    /// </summary>
    public static Vector3 ConvertTileKXYToPixelPosition (Coordinate coordinate)
    {
        WorldCoordinate kingdomOrg = HelixArrayCalaculater.GetCoordinate(coordinate.K);
            
        Vector2 kingdomOffsetPx = PVPMapData.CalculateKingdomPixelOrigin(kingdomOrg.X, kingdomOrg.Y);
        
        float world_x = kingdomOffsetPx.x + PixelsPerQuarterTile.x * coordinate.X;
        float world_y = kingdomOffsetPx.y - PixelsPerQuarterTile.y * coordinate.Y;

        return new Vector3(world_x, world_y, 0);
    }

    public static Vector3 ConvertTileKXYToWorldPosition (Coordinate coordinate)
    {
        float scale = 0.01f; // default scale
        if (GameEngine.Instance != null)
        {
            scale = GameEngine.Instance.tileMapScale;
        }
        
        Vector3 point = ConvertTileKXYToPixelPosition(coordinate);
        return (point * scale); // Map is 100x bigger than Unity Coordinate System
    }

    /// <summary>
    /// Integer division truncates toward zero, so with 32 tiles per block x 70 is block 2, and both
    /// -1 and 1 fall in block 0.
    /// </summary>
    public static int GetBlockXIndexByTileX(int tileX)
    {
        return tileX / (int)TilesPerBlock.x;
    }

    public static int GetBlockYIndexByTileY(int tileY)
    {
        return tileY / (int)TilesPerBlock.y;
    }


    /// <summary>
    /// TryGetValue leaves kd null when the ID is not loaded.
    /// </summary>
    public static ActiveKingdom FindKingdomByID(int kingdomID)
    {
        ActiveKingdom kd;
        ActiveKingdoms.TryGetValue(kingdomID, out kd);
        return kd;
    }

    /// <summary>
    /// Converts a kingdom grid position to its helix ID before the lookup.
    /// </summary>
    public static ActiveKingdom FindKingdomByLocation(int kingdomX, int kingdomY)
    {
        int kID = HelixArrayCalaculater.GetIndex(kingdomX, kingdomY);
        return FindKingdomByID(kID);
    }

    public static bool IsKingdomActive(int worldID)
    {
        // IDs above the highest loaded ID are rejected before the lookup. ID 0 passes this check
        // but never matches, because Decode refuses it.
        if (worldID < 0 || worldID > KingdomCount)
            return false;
        
        ActiveKingdom kd = FindKingdomByID(worldID);
        
        return kd != null;
    }
}
