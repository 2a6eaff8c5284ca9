// Stand-in for the game's server: the actions of achievements and timed events.
// State: the "achievement" table of "db", and "activity_ranks" ("<activity id>_<round>" -> the
// ranking, round 0 the overall one).
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterAchievementActions()
    {
        // The reward of an achievement is taken: its record is claimed.
        On("Achievement:collectReward", args =>
        {
            JObject record = Record("achievement", "achievement_id", (long)args["achievement_id"]);
            if (record == null)
            {
                return Error(404, "no such achievement");
            }
            record["claimed"] = true;
            JObject db = new JObject();
            db["achievement"] = new JArray(record.DeepClone());
            return Reply(new JObject(), db);
        });

        On("Activity:loadRank", args =>
        {
            JToken ranks = State["activity_ranks"] == null ? null : State["activity_ranks"][args["activity_id"] + "_" + args["round"]];
            return Reply(ranks == null ? new JArray() : ranks.DeepClone(), null);
        });
    }
}
