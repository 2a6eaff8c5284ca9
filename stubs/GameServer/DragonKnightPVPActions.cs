// Stand-in for the game's server: the dragon-knight PVP actions.
// State: "dragon_knight_talents" (uid -> {talent tree "1".."3": number of learned talents}).
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterDragonKnightPVPActions()
    {
        // The opponent's talent counts by tree; an error for a player the state does not know.
        On("dragonknight:getPvpCompareInfo", args =>
        {
            JToken talents = State["dragon_knight_talents"] == null ? null : State["dragon_knight_talents"][args["opp_uid"].ToString()];
            if (talents == null)
            {
                return Error(1, "unknown player");
            }
            JObject data = new JObject();
            data["talent"] = talents.DeepClone();
            return Reply(data, null);
        });
    }
}
