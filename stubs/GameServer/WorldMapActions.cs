// Stand-in for the game's server: the mini map's action, and pushes that remove records (the tiles
// of the world map that became empty).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterWorldMapActions()
    {
        // The wonders of the kingdoms asked for (their names and flags), into the DB.
        On("wonder:loadWonderMapData", args =>
        {
            JArray wonders = new JArray();
            foreach (JToken worldId in (JArray)args["world_ids"])
            {
                JObject wonder = Record("wonder", "world_id", worldId);
                if (wonder != null)
                {
                    wonders.Add(wonder.DeepClone());
                }
            }
            JObject db = new JObject();
            db["wonder"] = wonders;
            return Reply(new JObject(), db);
        });
    }

    /// <summary>
    /// Queues a push of that action removing records: table -> keys.
    /// </summary>
    public void PushRemoval(string action, JObject dbRemove)
    {
        JObject push = Reply(null, null);
        push["action"] = action;
        push["db_remove"] = dbRemove;
        push["time"] = Now;
        m_Pushes.Add(push.ToString(Formatting.None));
    }
}
