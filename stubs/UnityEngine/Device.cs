// Stand-in for Unity's device and app members: the screen, the keyboard (a host or test presses a
// key with Input.PressKey), the device's identity, layers by name, the legacy Animation component
// and its clip, full-screen movies and WWW. There is no device and no network: each keeps what is
// set and answers plainly (a movie plays at once, a WWW request fails at once).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The screen size in pixels; the host and tests may set another.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 160f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Menu = 319
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_KeyDownFrames = new Dictionary<KeyCode, int>();

        /// <summary>
        /// Presses the key: GetKeyDown(key) is true during the next frame that EngineLoop runs.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            s_KeyDownFrames[key] = Time.frameCount + 1;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return s_KeyDownFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        /// <summary>
        /// Drops the presses not yet seen, as the frame count starts again.
        /// </summary>
        internal static void Reset()
        {
            s_KeyDownFrames.Clear();
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The device's id; the host and tests may set another.
        /// </summary>
        public static string deviceUniqueIdentifier = "standin-device-0001";
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own layers from 8 on, as its project settings name them.
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Futile1", "NGUI", "Overlay", "UI3D", "Actor", "Tile", "PVPUI", "Tutorial", "BuildingMove", "DragonBattle"
        };

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask result = new LayerMask();
            result.m_Mask = mask;
            return result;
        }

        /// <summary>
        /// The layer's number, or -1 for a name that is no layer.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(s_Names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    /// <summary>
    /// The legacy animation component: its clips (clip, the default one, and those added by name)
    /// each have a state under their name. Play and CrossFade play a clip it has; a clip plays for
    /// its length (a looping one for ever), sending its events to the object's scripts when the
    /// engine loop passes their time, and then stops.
    /// </summary>
    public class Animation : Behaviour
    {
        static readonly List<Animation> s_Playing = new List<Animation>();

        [SerializeField] AnimationClip m_Clip;
        [SerializeField] AnimationClip[] m_Clips = new AnimationClip[0];
        [SerializeField] string[] m_ClipNames = new string[0];
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationState m_Playing;

        public bool isPlaying
        {
            get { return m_Playing != null; }
        }

        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            return m_Playing != null && m_Playing.name == name;
        }

        public void Stop()
        {
            m_Playing = null;
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips = new List<AnimationClip>(m_Clips) { clip }.ToArray();
            m_ClipNames = new List<string>(m_ClipNames) { newName }.ToArray();
        }

        public AnimationClip GetClip(string name)
        {
            int i = Array.IndexOf(m_ClipNames, name);
            return i >= 0 ? m_Clips[i] : m_Clip != null && m_Clip.name == name ? m_Clip : null;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationClip found = GetClip(name);
                if (found == null)
                {
                    return null;
                }
                AnimationState state;
                if (!m_States.TryGetValue(name, out state) || state.clip != found)
                {
                    m_States[name] = state = new AnimationState() { clip = found, name = name };
                }
                return state;
            }
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            state.time = 0;
            m_Playing = state;
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
            return true;
        }

        /// <summary>
        /// Moves the playing clips on by the frame's time: the events passed are sent, and a clip
        /// that reaches its length stops (a looping one starts again).
        /// </summary>
        internal static void Advance(float deltaTime)
        {
            foreach (Animation animation in s_Playing.ToArray())
            {
                AnimationState state = animation.m_Playing;
                if (state == null || animation.m_Destroyed)
                {
                    s_Playing.Remove(animation);
                    continue;
                }
                if (!animation.m_Enabled || !animation.gameObject.activeInHierarchy)
                {
                    continue;
                }
                float from = state.time;
                state.time += deltaTime;
                bool ends = state.time >= state.clip.length;
                foreach (AnimationEvent e in state.clip.events)
                {
                    if (animation.m_Playing == state && e.time >= from && (e.time < state.time || ends && e.time <= state.clip.length))
                    {
                        animation.gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.RequireReceiver);
                    }
                }
                if (ends && animation.m_Playing == state)
                {
                    if (state.clip.wrapMode == WrapMode.Loop)
                    {
                        state.time = 0;
                    }
                    else
                    {
                        animation.m_Playing = null;
                    }
                }
            }
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
    }

    /// <summary>
    /// An animation: its name, length in seconds, wrap mode and events (set by whoever makes it).
    /// </summary>
    public class AnimationClip : Object
    {
        List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get; set; }

        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    /// <summary>
    /// A call of a script's method (with its int parameter) at a time of a clip.
    /// </summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    /// <summary>
    /// How far a clip of an Animation has played.
    /// </summary>
    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public static class Handheld
    {
        /// <summary>
        /// The movie last played; it plays to its end at once.
        /// </summary>
        public static string lastMovie;

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            lastMovie = path;
            return true;
        }
    }

    /// <summary>
    /// A web request. There is no network: it is done at once, with an error and no data.
    /// </summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public string error
        {
            get { return "no network"; }
        }

        public string text
        {
            get { return ""; }
        }

        public byte[] bytes
        {
            get { return new byte[0]; }
        }

        public void Dispose()
        {
        }
    }
}
