// Stand-in for the game's server: the leaderboards and blocking players.
// State: "leaderboards" -> "player" or "alliance" -> category -> the reply ({"ranks": [rows],
// "mine": row}), and the "contacts" table of "db" ({"uid", "blocked"}).
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterLeaderboardActions()
    {
        On("Player:loadUserLeaderboard", args => Reply(Leaderboard("player", args), null));
        On("Alliance:loadAllianceLeaderboard", args => Reply(Leaderboard("alliance", args), null));
        On("Contacts:block", args => Reply(new JObject(), SetBlocked(args, true)));
        On("Contacts:unblock", args => Reply(new JObject(), SetBlocked(args, false)));
    }

    JToken Leaderboard(string board, JObject args)
    {
        JToken reply = State.SelectToken("leaderboards." + board + "." + args["category"]);
        return reply == null ? new JObject(new JProperty("ranks", new JArray())) : reply.DeepClone();
    }

    JObject SetBlocked(JObject args, bool blocked)
    {
        JObject contact = Record("contacts", "uid", (long)args["target_uid"]);
        if (contact == null)
        {
            contact = new JObject(new JProperty("uid", (long)args["target_uid"]));
            Table("contacts").Add(contact);
        }
        contact["blocked"] = blocked;
        return new JObject(new JProperty("contacts", new JArray(contact.DeepClone())));
    }
}
