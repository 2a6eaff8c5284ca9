// Stand-in for the game's server: the world map's actions. Entering blocks gives their tiles and
// the fortress zone borders ("zone_border" records) lying in them. The map's tiles are the state's "map"
// records (world_id, map_x, map_y and what stands on the tile: tile_type, tile_id, uid,
// alliance_id, city_id, resource_id, march_id, X_REF/Y_REF for the parts of a larger object).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    /// <summary>
    /// The block layout of a kingdom, as the master tileset gives it: blocks of 32 by 64 tiles, 40
    /// blocks to a row. A block id is row * 40 + column.
    /// </summary>
    public const int TILES_PER_BLOCK_X = 32;
    public const int TILES_PER_BLOCK_Y = 64;
    public const int BLOCKS_PER_ROW = 40;

    void RegisterMapActions()
    {
        // Entering blocks: the reply's "map" records are the tiles of the state that lie in the
        // entered blocks, every value as text (the client's map reads them so).
        On("Map:enterKingdomBlock", args =>
        {
            JArray tiles = new JArray();
            JArray borders = new JArray();
            foreach (JToken block in (args["enter"] as JArray) ?? new JArray())
            {
                int kingdom = (int)block[0];
                int blockId = (int)block[1];
                foreach (JObject tile in TilesInBlock(kingdom, blockId))
                {
                    tiles.Add(AsText(tile));
                }
                foreach (JObject border in Table("zone_border"))
                {
                    if (InBlock(border, kingdom, blockId))
                    {
                        borders.Add(border.DeepClone());
                    }
                }
            }
            JObject db = new JObject();
            db["map"] = tiles;
            db["zone_border"] = borders;
            return Reply(new JObject(), db);
        });

        // An alliance's members: the alliance's record.
        On("Alliance:getAllianceMemberInfo", args =>
        {
            JObject alliance = Record("alliance", "alliance_id", (long)args["alliance_id"]);
            if (alliance == null)
            {
                return Error(1, "no alliance " + args["alliance_id"]);
            }
            JObject db = new JObject();
            db["alliance"] = new JArray(alliance.DeepClone());
            return Reply(new JObject(), db);
        });

        // A wonder's (or a wonder tower's) troop capacity, from its record.
        On("wonder:getWonderCapacity", args =>
        {
            JObject record = args["tower_id"] == null
                ? Record("wonder", "world_id", (int)args["world_id"])
                : FindRecord("wonder_tower", r => (int)r["world_id"] == (int)args["world_id"] && (int)r["tower_id"] == (int)args["tower_id"]);
            JObject data = new JObject();
            data["capacity"] = record == null || record["max_troops"] == null ? 0 : (long)record["max_troops"];
            return Reply(data, null);
        });

        // An alliance building's troop capacity, and its record.
        On("Alliance:getBuildingCapacity", args =>
        {
            JObject building = BuildingAt(args);
            if (building == null)
            {
                return Error(1, "no alliance building there");
            }
            JObject data = new JObject();
            data["capacity"] = building["max_troops"] == null ? 0 : (long)building["max_troops"];
            return Reply(data, BuildingDb(args, building));
        });

        // An alliance building's record.
        On("Alliance:getBuildingInfo", args =>
        {
            JObject building = BuildingAt(args);
            if (building == null)
            {
                return Error(1, "no alliance building there");
            }
            return Reply(new JObject(), BuildingDb(args, building));
        });

        // Using items: the count held drops by the count used.
        On("Item:useItem", args =>
        {
            JObject item = Record("item", "item_id", (string)args["item_id"]);
            int count = args["count"] == null ? 1 : (int)args["count"];
            if (item == null || (int)item["count"] < count)
            {
                return Error(2, "not enough " + args["item_id"]);
            }
            item["count"] = (int)item["count"] - count;
            JObject db = new JObject();
            db["item"] = new JArray(item.DeepClone());
            return Reply(new JObject(), db);
        });
    }

    IEnumerable<JObject> TilesInBlock(int kingdom, int blockId)
    {
        JArray map = State["map"] as JArray ?? new JArray();
        foreach (JObject tile in map)
        {
            if (InBlock(tile, kingdom, blockId))
            {
                yield return tile;
            }
        }
    }

    /// <summary>
    /// Whether the record's place (world_id, 1 when missing; map_x, map_y) lies in the block.
    /// </summary>
    static bool InBlock(JObject record, int kingdom, int blockId)
    {
        int x0 = (blockId % BLOCKS_PER_ROW) * TILES_PER_BLOCK_X;
        int y0 = (blockId / BLOCKS_PER_ROW) * TILES_PER_BLOCK_Y;
        int k = record["world_id"] == null ? 1 : (int)record["world_id"];
        int x = (int)record["map_x"];
        int y = (int)record["map_y"];
        return k == kingdom && x >= x0 && x < x0 + TILES_PER_BLOCK_X && y >= y0 && y < y0 + TILES_PER_BLOCK_Y;
    }

    static JObject AsText(JObject tile)
    {
        JObject text = new JObject();
        foreach (JProperty p in tile.Properties())
        {
            text[p.Name] = p.Value.Type == JTokenType.Object || p.Value.Type == JTokenType.Array ? p.Value.DeepClone() : (JToken)p.Value.ToString();
        }
        return text;
    }

    /// <summary>
    /// The alliance building records of each tile type (the client's TileType numbers).
    /// </summary>
    static readonly Dictionary<int, string> s_BuildingTables = new Dictionary<int, string>
    {
        { 16, "alliance_fortress" },
        { 17, "alliance_warehouse" },
        { 18, "alliance_super_mine" },
        { 19, "alliance_portal" },
        { 20, "alliance_hospital" },
        { 21, "alliance_temple" }
    };

    JObject BuildingAt(JObject args)
    {
        string table;
        if (args["tile_type"] == null || !s_BuildingTables.TryGetValue((int)args["tile_type"], out table))
        {
            return null;
        }
        return FindRecord(table, r => (int)r["world_id"] == (int)args["world_id"] && (int)r["map_x"] == (int)args["map_x"] && (int)r["map_y"] == (int)args["map_y"]);
    }

    JObject BuildingDb(JObject args, JObject building)
    {
        JObject db = new JObject();
        db[s_BuildingTables[(int)args["tile_type"]]] = new JArray(building.DeepClone());
        return db;
    }

    JObject FindRecord(string table, System.Func<JObject, bool> match)
    {
        foreach (JObject record in Table(table))
        {
            if (match(record))
            {
                return record;
            }
        }
        return null;
    }
}
