// Stand-in for the game's server: the lucky draw.
// State: "lottery", the round the player plays: {"title", "spend_item" (the token), "need" (tokens
// a card costs), "free_reward" (whether the free reward can be claimed), "free_item", "free_count",
// "items": {card index: {"item_id", "count", "bonus" (tokens it gives besides), "picked"}}}; and
// the "item" table of "db". Each reply carries the round as "lottery".
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterLotteryActions()
    {
        On("LotteryDiy:loadData", args => Reply(LotteryReply(), null));

        // Plays the card of the request: takes the tokens it costs, marks it picked, and gives its
        // prize and bonus tokens.
        On("LotteryDiy:play", args =>
        {
            JObject lottery = (JObject)State["lottery"];
            JObject card = (JObject)lottery["items"][args["index"].ToString()];
            string token = (string)lottery["spend_item"];
            JObject held = Record("item", "item_id", token);
            if (card == null || (bool)card["picked"] || held == null || (int)held["count"] < (int)lottery["need"])
            {
                return Error(2, "cannot play card " + args["index"]);
            }
            card["picked"] = true;
            JObject data = LotteryReply();
            data["item_id"] = card["item_id"];
            data["count"] = card["count"];
            data["bonus"] = card["bonus"];
            JObject reply = Reply(data, null);
            AddItem(reply, token, (int)card["bonus"] - (int)lottery["need"]);
            AddItem(reply, (string)card["item_id"], (int)card["count"]);
            return reply;
        });

        On("LotteryDiy:claimFreeReward", args =>
        {
            JObject lottery = (JObject)State["lottery"];
            if (!(bool)lottery["free_reward"])
            {
                return Error(2, "no free reward");
            }
            lottery["free_reward"] = false;
            JObject reply = Reply(LotteryReply(), null);
            AddItem(reply, (string)lottery["free_item"], (int)lottery["free_count"]);
            return reply;
        });
    }

    JObject LotteryReply()
    {
        JObject data = new JObject();
        data["lottery"] = State["lottery"].DeepClone();
        return data;
    }
}
