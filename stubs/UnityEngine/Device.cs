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
    /// The legacy animation component: it keeps whether it plays. Its one clip (clip) has a state
    /// under the clip's name; Play(name) plays only a clip it has; CrossFade plays an animation by name.
    /// </summary>
    public class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        AnimationState m_State;
        string m_Playing;

        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            m_Playing = animation;
            isPlaying = true;
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && m_Playing == name;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public AnimationState this[string name]
        {
            get
            {
                if (m_Clip == null || m_Clip.name != name)
                {
                    return null;
                }
                if (m_State == null || m_State.clip != m_Clip)
                {
                    m_State = new AnimationState() { clip = m_Clip };
                }
                return m_State;
            }
        }

        public bool Play(string animation)
        {
            if (this[animation] == null)
            {
                return false;
            }
            m_Playing = animation;
            return Play();
        }
    }

    /// <summary>
    /// An animation: its name and length in seconds (set by whoever makes it).
    /// </summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>
    /// How far a clip of an Animation has played.
    /// </summary>
    public class AnimationState
    {
        public AnimationClip clip;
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
