// Stand-in for UnityEngine's Time, Debug, Input, KeyCode, Screen, Application, SystemInfo and PlayerPrefs (the engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        static double s_time;
        public static float time => (float)s_time;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            s_time += (double)dt * timeScale;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            s_time = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(Str(message)); }
        public static void LogError(object message) { Engine.Print("Error: " + Str(message)); }
        public static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Engine.Print("Exception: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at + ")"));
        }
        static string Str(object m) => m == null ? "Null" : m.ToString();
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Menu = 319
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        // Host hook: the key is down during the next frame only.
        public static void PressKey(KeyCode key) { s_queued.Add(key); }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_down.UnionWith(s_queued);
            s_queued.Clear();
        }

        internal static void Reset()
        {
            s_queued.Clear();
            s_down.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, settable defaults here. Unity's Screen.width and height are read-only
        /// and report the real window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string s_dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    s_dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(s_dataPath)) s_dataPath = Path.Combine(Path.GetTempPath(), "fightgame-data");
                    Directory.CreateDirectory(s_dataPath);
                }
                return s_dataPath;
            }
        }

        // The host may set it to simulate being offline.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Quit only raises a flag for the host and OpenURL only prints the link. Unity closes the
        /// player and opens the link in a browser.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Engine.Print("[url] " + url); }
        internal static void ResetPath() { s_dataPath = null; }

        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity derives this from the device. Here it is a random GUID saved under
        /// persistentDataPath, so it changes if that file is removed.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }

    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return s_values;
            }
        }

        internal static void Reset()
        {
            s_values = null;
            Application.ResetPath();
        }

        /// <summary>
        /// Each set rewrites the whole prefs file at once. Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }
    }
}
