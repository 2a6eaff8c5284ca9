// Stand-in for the game's server: the march orders (MarchSystem). It takes each order and answers
// with what was ordered; it keeps no marches.
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterMarchActions()
    {
        On("March:recall", args =>
        {
            JObject data = new JObject();
            data["march_id"] = args["march_id"];
            return Reply(data, null);
        });
        On("March:scout", args =>
        {
            JObject data = new JObject();
            data["k"] = args["k"];
            data["x"] = args["x"];
            data["y"] = args["y"];
            return Reply(data, null);
        });
    }
}
