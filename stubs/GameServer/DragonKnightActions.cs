// Stand-in for the game's server: the dragon-knight actions.
// State: the "dragon_knight_dungeon" table of "db" (the players' dungeon runs, with the room they
// are in) and "dragon_knight_dungeon_rank" (the dungeon's ranking: "rank", "my_rank", "rank_end_time").
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterDragonKnightActions()
    {
        // The skills of the battle slots: the run's "skills" become the request's; an error when
        // the player has no run.
        On("dragonKnight:setSkill", args =>
        {
            JObject run = Record("dragon_knight_dungeon", "uid", (long)args["uid"]);
            if (run == null)
            {
                return Error(1, "no dungeon run");
            }
            run["skills"] = args["skills"].DeepClone();
            JObject db = new JObject();
            db["dragon_knight_dungeon"] = new JArray(run.DeepClone());
            return Reply(new JObject(), db);
        });

        // The dungeon's ranking, and the player's run.
        On("DragonKnight:getDungeonInfo", args =>
        {
            JObject run = Record("dragon_knight_dungeon", "uid", Uid);
            JObject db = new JObject();
            db["dragon_knight_dungeon"] = run == null ? new JArray() : new JArray(run.DeepClone());
            return Reply(State["dragon_knight_dungeon_rank"].DeepClone(), db);
        });
    }
}
