// Stand-in for the game's server: the actions of the player profile (a player's statistics, the
// records of a player one looks at, the kingdom titles).
// State: "profiles" (uid -> {statistic id: value}), "wonder_titles" (world id -> {title id:
// {"uid"}}), "ios_exchange_switch", and the "user", "city", "hero", "hero_inventory", "alliance"
// and "achievement" tables of "db".
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterProfileActions()
    {
        // The statistics of the target: state "profiles" -> uid -> {statistic id: value}.
        On("player:loadUserProfile", args =>
        {
            JToken stats = State["profiles"] == null ? null : State["profiles"][args["target_uid"].ToString()];
            return Reply(stats == null ? new JObject() : stats.DeepClone(), null);
        });

        // The records of the target: its user, city, hero, worn equipment and alliance.
        On("Player:loadUserBasicInfo", args =>
        {
            object uid = (long)args["target_uid"];
            JObject db = new JObject();
            AddRecords(db, "user", "uid", uid);
            AddRecords(db, "city", "uid", uid);
            AddRecords(db, "hero", "uid", uid);
            AddRecords(db, "hero_inventory", "uid", uid);
            JObject user = Record("user", "uid", uid);
            if (user != null && user["alliance_id"] != null)
            {
                AddRecords(db, "alliance", "alliance_id", (long)user["alliance_id"]);
            }
            return Reply(new JObject(), db);
        });

        // The player's achievements, and whether the iOS exchange is on (state "ios_exchange_switch").
        On("Player:loadUserAchievement", args =>
        {
            JObject db = new JObject();
            AddRecords(db, "achievement", "uid", (long)args["uid"]);
            JObject data = new JObject();
            data["ios_exchange_switch"] = State["ios_exchange_switch"] ?? false;
            return Reply(data, db);
        });

        // The holders of the titles of a kingdom: state "wonder_titles" -> world id -> {title id: {"uid"}}.
        On("wonder:loadTitleInfo", args =>
        {
            JToken titles = State["wonder_titles"] == null ? null : State["wonder_titles"][args["target_world_id"].ToString()];
            return Reply(titles == null ? new JObject() : titles.DeepClone(), null);
        });
    }

    /// <summary>
    /// Adds to db[table] the records of the state's table whose field has that value.
    /// </summary>
    void AddRecords(JObject db, string table, string field, object value)
    {
        JArray records = new JArray();
        foreach (JObject record in Table(table))
        {
            if (record[field] != null && record[field].ToString() == System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture))
            {
                records.Add(record.DeepClone());
            }
        }
        db[table] = records;
    }
}
