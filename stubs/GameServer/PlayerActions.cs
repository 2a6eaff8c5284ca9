// Stand-in for the game's server: the player's actions.
// State: "players" (the uids of the accounts' players) and "accounts" (account id -> uid, filled
// as accounts log in).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    partial void RegisterActions()
    {
        // The login: the player of the account sent, who becomes the state's "uid", and every table
        // of the state.
        On("Player:loadUserData", args =>
        {
            State["uid"] = AccountPlayer((string)args["account_id"] ?? string.Empty);
            JObject city = Record("city", "uid", Uid);
            JObject data = new JObject();
            data["uid"] = Uid;
            data["city_id"] = city == null ? 0 : city["city_id"];
            return Reply(data, (JObject)State["db"].DeepClone());
        });
    }

    /// <summary>
    /// The player of the account: an account new to the server gets the first of the state's
    /// "players" that no account has yet. A state that names no players has only its "uid".
    /// </summary>
    long AccountPlayer(string account)
    {
        if (State["players"] == null)
        {
            return Uid;
        }
        if (State["accounts"] == null)
        {
            State["accounts"] = new JObject();
        }
        JObject accounts = (JObject)State["accounts"];
        if (accounts[account] == null)
        {
            foreach (JToken player in State["players"])
            {
                if (!accounts.PropertyValues().Contains(player, JToken.EqualityComparer))
                {
                    accounts[account] = player;
                    break;
                }
            }
            if (accounts[account] == null)
            {
                throw new System.InvalidOperationException("no player is left for account " + account);
            }
        }
        return (long)accounts[account];
    }
}
