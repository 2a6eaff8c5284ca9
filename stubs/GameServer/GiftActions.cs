// Stand-in for the game's server: the timed gifts. State: "big_timer_chest" {"item_id", "count"},
// the big timed chest waiting for the player, if any.
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterGiftActions()
    {
        // The chest opens: its items go to the player's "item" records and the chest is gone.
        On("gift:openBigTimerChest", args =>
        {
            JObject chest = State["big_timer_chest"] as JObject;
            if (chest == null)
            {
                return Error(404, "no big timer chest");
            }
            State["big_timer_chest"] = null;
            JObject item = Record("item", "item_id", (string)chest["item_id"]);
            if (item == null)
            {
                item = new JObject();
                item["item_id"] = chest["item_id"];
                item["count"] = 0;
                Table("item").Add(item);
            }
            item["count"] = (int)item["count"] + (int)chest["count"];
            JObject db = new JObject();
            db["item"] = new JArray(item.DeepClone());
            return Reply(new JObject(), db);
        });
    }
}
