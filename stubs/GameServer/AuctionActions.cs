// Stand-in for the game's server: the auction hall's actions.
// State: "auctions" (hall type -> {"return_gold", "auction_item": [lots]}) and "auction_records"
// (hall type -> today's finished auctions).
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    void RegisterAuctionActions()
    {
        On("auction:getAuction", args => Reply(Hall(args), null));

        // Today's finished auctions of the hall.
        On("auction:getTodayAuction", args =>
        {
            JToken records = State["auction_records"] == null ? null : State["auction_records"][args["type"].ToString()];
            return Reply(records == null ? new JArray() : records.DeepClone(), null);
        });

        // The bid becomes the lot's price, held by the bidder; a lot not in the hall is error 2030050.
        On("auction:bid", args =>
        {
            JToken hall = State["auctions"] == null ? null : State["auctions"][args["type"].ToString()];
            JObject lot = null;
            foreach (JObject item in hall == null ? new JArray() : (JArray)hall["auction_item"])
            {
                if (item["id"].ToString() == args["auction_id"].ToString())
                {
                    lot = item;
                }
            }
            if (lot == null)
            {
                return Error(2030050, "no such auction");
            }
            lot["price"] = args["price"];
            lot["bid"] = args["price"];
            lot["top_uid"] = args["uid"];
            return Reply(Hall(args), null);
        });
    }

    /// <summary>
    /// The lots of the hall of the request's type, with that type.
    /// </summary>
    JObject Hall(JObject args)
    {
        JToken hall = State["auctions"] == null ? null : State["auctions"][args["type"].ToString()];
        JObject data = hall == null ? new JObject() : (JObject)hall.DeepClone();
        data["type"] = args["type"];
        return data;
    }
}
