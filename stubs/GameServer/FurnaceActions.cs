// Stand-in for the game's server: breaking items down in the furnace.
// State: "disband" (item id -> {"item_id", "count"}: what one of the item breaks down into) and the
// "item" table of "db".
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterFurnaceActions()
    {
        // Takes the items of the request ({item id: count}) from the bag and gives what they break
        // down into.
        On("Item:disbandItems", args =>
        {
            JObject items = (JObject)args["items"];
            foreach (JProperty item in items.Properties())
            {
                JObject held = Record("item", "item_id", item.Name);
                if (held == null || (int)held["count"] < (int)item.Value || State["disband"][item.Name] == null)
                {
                    return Error(2, "cannot disband " + item.Name);
                }
            }
            JObject reply = Reply(new JObject(), null);
            foreach (JProperty item in items.Properties())
            {
                JToken reward = State["disband"][item.Name];
                AddItem(reply, item.Name, -(int)item.Value);
                AddItem(reply, (string)reward["item_id"], (int)item.Value * (int)reward["count"]);
            }
            return reply;
        });
    }

    /// <summary>
    /// Adds count (or takes, when negative) of the item to the bag of the state; the reply's "db"
    /// gets its record, or its "db_remove" the item id once none is left.
    /// </summary>
    void AddItem(JObject reply, string itemId, int count)
    {
        JObject item = Record("item", "item_id", itemId);
        if (item == null)
        {
            item = new JObject();
            item["item_id"] = itemId;
            item["count"] = 0;
            Table("item").Add(item);
        }
        item["count"] = (int)item["count"] + count;
        string part = "db";
        JToken record = item.DeepClone();
        if ((int)item["count"] <= 0)
        {
            item.Remove();
            part = "db_remove";
            record = itemId;
        }
        if (reply[part] == null)
        {
            reply[part] = new JObject();
        }
        if (reply[part]["item"] == null)
        {
            reply[part]["item"] = new JArray();
        }
        ((JArray)reply[part]["item"]).Add(record);
    }
}
