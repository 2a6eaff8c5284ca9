// Stand-in for the game's server: a plain in-process server with no game rules. It keeps a small
// state, loaded from GameServerState.json beside it (a test may load its own), and answers each
// action the game sends with the data its caller reads, taken from the request and that state.
// Replies and pushes are JSON text: {"ret", "data" or "errno", "time", "db": table -> records,
// "db_remove": table -> keys}; pushes also carry their "action".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
    static GameServer s_Instance;

    readonly Dictionary<string, Func<JObject, JObject>> m_Actions = new Dictionary<string, Func<JObject, JObject>>();
    readonly List<string> m_Pushes = new List<string>();

    /// <summary>
    /// The server's state: "uid" (the player), "time" (the server clock at the start, Unix
    /// seconds), "db" (table name -> records), and the data of the other actions.
    /// </summary>
    public JObject State { get; private set; }

    /// <summary>
    /// The actions sent so far, with their requests, oldest first.
    /// </summary>
    public List<KeyValuePair<string, JObject>> Received { get; private set; }

    public static GameServer Instance
    {
        get
        {
            if (s_Instance == null)
            {
                Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServerState.json")));
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Starts the server anew on this state.
    /// </summary>
    public static void Load(string stateJson)
    {
        s_Instance = new GameServer();
        s_Instance.State = JObject.Parse(stateJson);
        s_Instance.Received = new List<KeyValuePair<string, JObject>>();
        // Each area's file (<Area>Actions.cs) registers its actions in a method named
        // Register<Area>Actions; every such method runs.
        foreach (System.Reflection.MethodInfo method in typeof(GameServer).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            if (method.Name.StartsWith("Register") && method.Name.EndsWith("Actions") && method.GetParameters().Length == 0)
            {
                method.Invoke(s_Instance, null);
            }
        }
    }

    partial void RegisterActions();

    void On(string action, Func<JObject, JObject> handler)
    {
        m_Actions[action] = handler;
    }

    public long Uid
    {
        get { return (long)State["uid"]; }
    }

    public double Now
    {
        get { return (double)State["time"] + UnityEngine.Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// Handles one request and returns the reply text.
    /// </summary>
    public string Send(string action, Hashtable request)
    {
        JObject args = request == null ? new JObject() : JObject.FromObject(request);
        Received.Add(new KeyValuePair<string, JObject>(action, args));
        Func<JObject, JObject> handler;
        JObject reply;
        if (!m_Actions.TryGetValue(action, out handler))
        {
            reply = Error(404, "unknown action " + action);
        }
        else
        {
            try
            {
                reply = handler(args);
            }
            catch (Exception e)
            {
                reply = Error(500, e.Message);
            }
        }
        reply["time"] = Now;
        return reply.ToString(Formatting.None);
    }

    /// <summary>
    /// Queues a push of that action to the game.
    /// </summary>
    public void Push(string action, JToken data, JObject db)
    {
        JObject push = Reply(data, db);
        push["action"] = action;
        push["time"] = Now;
        m_Pushes.Add(push.ToString(Formatting.None));
    }

    public List<string> TakePushes()
    {
        List<string> pushes = new List<string>(m_Pushes);
        m_Pushes.Clear();
        return pushes;
    }

    static JObject Reply(JToken data, JObject db)
    {
        JObject reply = new JObject();
        reply["ret"] = true;
        reply["data"] = data;
        if (db != null)
        {
            reply["db"] = db;
        }
        return reply;
    }

    static JObject Error(int errno, string message)
    {
        JObject reply = new JObject();
        reply["ret"] = false;
        reply["errno"] = errno;
        reply["msg"] = message;
        return reply;
    }

    /// <summary>
    /// The records of a table of the state.
    /// </summary>
    public JArray Table(string name)
    {
        JObject db = (JObject)State["db"];
        if (db[name] == null)
        {
            db[name] = new JArray();
        }
        return (JArray)db[name];
    }

    /// <summary>
    /// The record of the table whose field has that value, or null.
    /// </summary>
    public JObject Record(string table, string field, object value)
    {
        foreach (JObject record in Table(table))
        {
            if (record[field] != null && record[field].ToString() == Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture))
            {
                return record;
            }
        }
        return null;
    }
}
