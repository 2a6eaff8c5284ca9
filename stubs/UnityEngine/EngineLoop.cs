// Stand-in for the Unity player loop. Step() runs one frame with a fixed time step, so runs and
// tests repeat exactly; Run() runs frames until Application.Quit() or a frame count. Scene loads
// (Application.LoadLevel) destroy every object not marked DontDestroyOnLoad and call the builder
// registered for that scene name. Reset() clears the scene for a new test.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances time by exactly this step, unlike Unity, where deltaTime is the
        /// real time the last frame took.
        /// </summary>
        public const float FrameStep = 1f / 30f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static string s_PendingScene;

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>
        /// The builder that makes a scene's objects when Application.LoadLevel(name) loads it.
        /// </summary>
        public static void RegisterScene(string name, Action builder)
        {
            s_Scenes[name] = builder;
        }

        public static void LoadScene(string name)
        {
            s_PendingScene = name;
        }

        public static string CurrentScene { get; private set; }

        /// <summary>
        /// Destroys every object at once and resets time, the quit flag and the pending work.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_PendingScene = null;
            CurrentScene = null;
            Time.Reset();
            Input.Reset();
            Application.ResetQuit();
        }

        /// <summary>
        /// Runs frames until Application.Quit() is called, or maxFrames frames when it is not negative.
        /// Returns the number of frames run.
        /// </summary>
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (!Application.IsQuitting && (maxFrames < 0 || n < maxFrames))
            {
                Step();
                n++;
            }
            return n;
        }

        public static void Step()
        {
            Time.Advance(FrameStep);
            // What was destroyed since the last frame (a scene's object refusing itself as it
            // woke) is gone before anything starts.
            RunDestroyQueue();
            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.m_Awoken && !b.m_Started && Runs(b))
                {
                    b.m_Started = true;
                    Messages.Call(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, with the frame's own step, while Unity
            // runs it on its own fixed timestep, which can be zero or several times in one frame.
            CallAll(behaviours, "FixedUpdate");
            CallAll(behaviours, "Update");
            Animation.Advance(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours)
            {
                Animator animator = b.gameObject.GetComponent<Animator>();
                if (b.m_Started && Runs(b) && animator != null && animator.enabled)
                {
                    Messages.Call(b, "OnAnimatorMove");
                }
            }
            RunInvokes();
            RunCoroutines(false);
            CallAll(behaviours, "LateUpdate");
            RunCoroutines(true);
            RunDestroyQueue();
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadNow(scene);
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy;
        }

        static void CallAll(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.m_Started && Runs(b))
                {
                    Messages.Call(b, message);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                    s_Coroutines.Remove(co);
                    continue;
                }
                if (co.IsDue(endOfFrame))
                {
                    co.Step();
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.owner.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.time || !s_Invokes.Contains(e))
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                Messages.Call(e.owner, e.method);
            }
        }

        static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> pair in s_DestroyQueue.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    s_DestroyQueue.Remove(pair);
                    if (pair.Key)
                    {
                        pair.Key.DestroyNow();
                    }
                }
            }
        }

        static void LoadNow(string scene)
        {
            // The current objects are destroyed before the name is looked up, so an unregistered
            // name still empties the scene and sets CurrentScene, while Unity logs the error and
            // keeps the current scene.
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                {
                    go.DestroyNow();
                }
            }
            CurrentScene = scene;
            Action builder;
            if (s_Scenes.TryGetValue(scene, out builder))
            {
                builder();
            }
            else
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been registered.");
            }
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return s_Objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                Register(child.gameObject);
            }
        }

        internal static void AddBehaviour(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
            if (b.gameObject.activeInHierarchy)
            {
                Awake(b);
            }
        }

        static void Awake(MonoBehaviour b)
        {
            b.m_Awoken = true;
            Messages.Call(b, "Awake");
            if (Runs(b))
            {
                Messages.Call(b, "OnEnable");
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            Messages.Call(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Calls Awake/OnEnable or OnDisable through the hierarchy when its active state changed.
        /// </summary>
        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed)
                {
                    continue;
                }
                if (isActive)
                {
                    if (!b.m_Awoken)
                    {
                        Awake(b);
                    }
                    else if (b.m_Enabled)
                    {
                        Messages.Call(b, "OnEnable");
                    }
                }
                else if (b.m_Awoken && b.m_Enabled)
                {
                    Messages.Call(b, "OnDisable");
                    StopCoroutines(b);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    OnActiveChanged(child.gameObject, wasActive);
                }
            }
        }

        internal static void DestroyHierarchy(GameObject go, bool wasActive)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyHierarchy(child.gameObject, wasActive && child.gameObject.m_ActiveSelf);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c, wasActive);
                }
            }
            go.m_Destroyed = true;
            go.transform.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            DestroyComponent(c, c.gameObject.activeInHierarchy);
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (wasActive && b.m_Awoken && b.m_Enabled)
                {
                    Messages.Call(b, "OnDisable");
                }
                if (b.m_Awoken)
                {
                    Messages.Call(b, "OnDestroy");
                }
                StopCoroutines(b);
                CancelInvoke(b, null);
                s_Behaviours.Remove(b);
            }
            c.m_Destroyed = true;
            c.gameObject.m_Components.Remove(c);
        }

        internal static void QueueDestroy(Object obj, float when)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void AddCoroutine(Coroutine co)
        {
            s_Coroutines.Add(co);
        }

        internal static List<Coroutine> CoroutinesOf(MonoBehaviour b)
        {
            return s_Coroutines.FindAll(c => c.m_Owner == (object)b);
        }

        static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in CoroutinesOf(b))
            {
                co.Stop();
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(e => e.owner == (object)owner && e.method == method);
        }

        /// <summary>
        /// Sends OnApplicationPause/OnApplicationFocus/OnApplicationQuit to every active behaviour.
        /// </summary>
        public static void SendToAll(string message, object value)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (Runs(b))
                {
                    Messages.Send(b, message, value);
                }
            }
        }
    }

    /// <summary>
    /// Finds and calls message methods by name, public or private, as Unity does.
    /// </summary>
    static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (s_Cache.TryGetValue(key, out m))
            {
                return m;
            }
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1)
                    {
                        m = candidate;
                        break;
                    }
                }
            }
            s_Cache[key] = m;
            return m;
        }

        internal static void Call(Component target, string name)
        {
            Send(target, name, null);
        }

        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            try
            {
                object result = m.Invoke(target, args);
                if (result is System.Collections.IEnumerator && target is MonoBehaviour && ((MonoBehaviour)target).gameObject.activeInHierarchy)
                {
                    ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
