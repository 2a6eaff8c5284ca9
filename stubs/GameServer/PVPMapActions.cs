// Stand-in for the game's server: the actions that the world map's tile circle (PVPMap) sends.
// State: "reinforce" (the uid of a reinforced player -> {"troops_amount", "capacity"}),
// "gve_camps" (records {"world_id", "map_x", "map_y", "config_id", "hp", "max_hp"}),
// "alliance_boss" (the alliance boss data), and the "alliance" and "activity" tables of "db".
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterPVPMapActions()
    {
        // An alliance's record, into the DB.
        On("Alliance:getAllianceDetailInfo", args =>
        {
            JObject alliance = Record("alliance", "alliance_id", args["alliance_id"]);
            JObject db = new JObject();
            db["alliance"] = alliance == null ? new JArray() : new JArray(alliance);
            return Reply(alliance, db);
        });

        // The troops the player has reinforced another player with, and the room there.
        On("PVP:getReinforceList", args =>
        {
            JToken info = State["reinforce"] == null ? null : State["reinforce"][args["opp_uid"].ToString()];
            JObject data = new JObject();
            data["capacity_info"] = info ?? new JObject(new JProperty("troops_amount", 0), new JProperty("capacity", 0));
            return Reply(data, null);
        });

        // Closing an alliance building and taking a fortress back: the game reads nothing back.
        On("map:removeAllianceBuilding", args => Reply(new JObject(), null));
        On("Map:takeBackAllianceFortress", args => Reply(new JObject(), null));

        // The events, into the DB.
        On("activity:getIntegralActivityState", args =>
        {
            JObject db = new JObject();
            db["activity"] = Table("activity");
            return Reply(new JObject(), db);
        });

        // The fallen knight camp at a tile; errno 1200110 when none stands there.
        On("Map:loadGveCampInfo", args =>
        {
            foreach (JObject camp in State["gve_camps"] ?? new JArray())
            {
                if (camp["world_id"].ToString() == args["k"].ToString() && camp["map_x"].ToString() == args["x"].ToString() && camp["map_y"].ToString() == args["y"].ToString())
                {
                    return Reply(camp, null);
                }
            }
            return Error(1200110, "no gve camp at that tile");
        });

        // The alliance boss data.
        On("alliance:loadBoss", args => Reply(State["alliance_boss"] ?? new JObject(), null));
    }
}
