// Stand-in for the engine's runtime services (not the engine): time, input, screen, application,
// saved preferences, resources and scene loading, as the game scripts use them. EngineHost sets
// the values the start chooses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { English, Korean }

    public static class Time
    {
        public static float time { get { return EngineHost.time_; } }
        public static float deltaTime { get { return EngineHost.DeltaTime; } }
        /// <summary>
        /// Reads the same clock as Time.time here. In Unity it counts real time since startup,
        /// ignores the time scale and keeps advancing within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return EngineHost.time_; } }
    }

    public static class Random
    {
        // Max excluded.
        public static int Range(int min, int max) { return max <= min ? min : EngineHost.random_.Next(min, max); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.screenWidth_; } }
        public static int height { get { return EngineHost.screenHeight_; } }
        /// <summary>
        /// Ignored here; in Unity it sets how long the device waits before dimming the screen.
        /// </summary>
        public static int sleepTimeout { set { } }
    }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.touching_ ? 1 : 0; } }
        public static Vector3 mousePosition { get { return EngineHost.pointer_; } }
        public static bool multiTouchEnabled { set { } }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keyDown_ == key && key != KeyCode.None; }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return EngineHost.platform_; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string persistentDataPath { get { return EngineHost.dataPath_; } }
        public static int targetFrameRate { set { } }
        /// <summary>
        /// Always English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static void Quit() { EngineHost.quitRequested_ = true; }
        /// <summary>
        /// Only prints the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Print("[url] " + url); }
    }

    // Kept in a file in persistentDataPath, one "key=value" a line.
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Load()
        {
            if (EngineHost.prefs_ != null) return EngineHost.prefs_;
            EngineHost.prefs_ = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) EngineHost.prefs_[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
            return EngineHost.prefs_;
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Load()) lines.Add(kv.Key + "=" + kv.Value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }

        public static void DeleteAll() { Load().Clear(); Save(); }
        public static bool HasKey(string key) { return Load().ContainsKey(key); }
        public static void SetInt(string key, int value) { Load()[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
    }

    public static class Resources
    {
        // Text files under the output's Resources/ folder first, then what the start registered.
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                    return new TextAsset(File.ReadAllText(file));
            }
            Object asset;
            if (EngineHost.assets_.TryGetValue(path, out asset)) return asset;
            return EngineHost.AssetProvider != null ? EngineHost.AssetProvider(path) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] list;
            if (!EngineHost.assetLists_.TryGetValue(path, out list))
                list = EngineHost.AssetListProvider != null ? EngineHost.AssetListProvider(path) : null;
            if (list == null) return new T[0];
            List<T> result = new List<T>();
            foreach (Object o in list)
                if (o is T t) result.Add(t);
            return result.ToArray();
        }
    }

    public static class Debug
    {
        public static void LogError(object message) { EngineHost.ReportError(new Exception(Convert.ToString(message))); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is built by the start's builder at the end of the frame.
        public static void LoadScene(string sceneName) { EngineHost.pendingScene_ = sceneName; }
    }
}
