// Stand-in for the game's server: the player's actions.
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    partial void RegisterActions()
    {
        // The login: the player and every table of the state.
        On("Player:loadUserData", args =>
        {
            JObject city = Record("city", "uid", Uid);
            JObject data = new JObject();
            data["uid"] = Uid;
            data["city_id"] = city == null ? 0 : city["city_id"];
            return Reply(data, (JObject)State["db"].DeepClone());
        });
    }
}
