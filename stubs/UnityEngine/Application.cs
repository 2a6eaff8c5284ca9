// Stand-in for Unity's Time, Debug, Application and PlayerPrefs. Time advances by EngineLoop's
// fixed step; Debug raises Application.logMessageReceived(Threaded); PlayerPrefs keeps values in
// memory; persistentDataPath is a folder under the system temp folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Time, Debug, Application and PlayerPrefs are imitated without an engine. Time counts
    /// whole steps of EngineLoop.FrameStep, so realtimeSinceStartup is the frame count times that
    /// step, unlike Unity's wall clock, and it does not move within a frame. smoothDeltaTime and
    /// timeSinceLevelLoad only repeat deltaTime and time, unlike Unity, which smooths the one and
    /// restarts the other when a level loads.
    /// </summary>
    public static class Time
    {
        static int s_FrameCount;
        static double s_Time;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;

        public static float deltaTime
        {
            get { return s_FrameCount == 0 ? 0f : EngineLoop.FrameStep * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_FrameCount == 0 ? 0f : EngineLoop.FrameStep; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float unscaledTime
        {
            get { return s_FrameCount * EngineLoop.FrameStep; }
        }

        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void Advance(float step)
        {
            s_FrameCount++;
            s_Time += step * timeScale;
        }

        internal static void Reset()
        {
            s_FrameCount = 0;
            s_Time = 0;
            timeScale = 1f;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true here, whatever the build, unlike Unity, where a release player gets
            // false.
            get { return true; }
        }

        public static void Log(object message)
        {
            Application.RaiseLog(Convert.ToString(message), LogType.Log);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Application.RaiseLog(Convert.ToString(message), LogType.Warning);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Application.RaiseLog(Convert.ToString(message), LogType.Error);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Application.RaiseLog("Assertion failed", LogType.Assert);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Application.RaiseLog(Convert.ToString(message), LogType.Assert);
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        static string s_PersistentDataPath;

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// The platform the player runs on; the host and tests may set another.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// The device language; the host and tests may set another.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string version = "1.0";

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameClient");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }

        public static string temporaryCachePath
        {
            // The same folder as persistentDataPath here, unlike Unity, which gives a separate
            // cache folder.
            get { return persistentDataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        internal static bool IsQuitting { get; private set; }

        /// <summary>
        /// Only sends OnApplicationQuit, and later calls do nothing until ResetQuit. The process
        /// keeps running, unlike Unity, where Quit closes the player.
        /// </summary>
        public static void Quit()
        {
            if (IsQuitting)
            {
                return;
            }
            IsQuitting = true;
            EngineLoop.SendToAll("OnApplicationQuit", null);
        }

        internal static void ResetQuit()
        {
            IsQuitting = false;
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.LoadScene(name);
        }

        public static string loadedLevelName
        {
            get { return EngineLoop.CurrentScene; }
        }

        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        internal static void RaiseLog(string message, LogType type)
        {
            RaiseLog(message, type, Environment.StackTrace);
        }

        internal static void RaiseLog(string message, LogType type, string stackTrace)
        {
            LogCallback main = logMessageReceived;
            if (main != null)
            {
                main(message, stackTrace, type);
            }
            LogCallback threaded = logMessageReceivedThreaded;
            if (threaded != null)
            {
                threaded(message, stackTrace, type);
            }
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteKey(string key) { s_Values.Remove(key); }
        public static void DeleteAll() { s_Values.Clear(); }

        /// <summary>
        /// Does nothing, because values live only in memory and are lost when the process ends,
        /// unlike Unity, which writes them to disk.
        /// </summary>
        public static void Save()
        {
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
