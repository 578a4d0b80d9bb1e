// A stand-in for Unity's runtime services: simulated time, keys, logging, the application and its
// settings (read from ProjectSettings/), layers, PlayerPrefs kept in a file, and scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only two keys, numbered 0 and 1 by position; Unity's KeyCode gives these keys other
        /// numbers, so casting between ints and keys differs.
        /// </summary>
        Escape, U
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        /// <summary>Unity answers true in the editor and in development builds.</summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine(kind + message);
            }
        }
    }

    public static class Application
    {
        public static bool isMobilePlatform
        {
            // Fixed at false; Unity answers true on iOS and Android.
            get { return false; }
        }

        public static int targetFrameRate = -1;

        public static string version
        {
            get { return ProjectSettings.Read("ProjectSettings.asset", "bundleVersion:").FirstOrDefault() ?? ""; }
        }

        /// <summary>Sends OnApplicationQuit to the scene's scripts, then writes PlayerPrefs, as quitting does.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Engine.Call(b, "OnApplicationQuit");
            }
            // Returns without ending anything, whereas Unity's Quit closes a built player.
            PlayerPrefs.Save();
        }
    }

    /// <summary>Reads the project's settings files the way the engine does: plain "key: value" lines and "- item" lists.</summary>
    static class ProjectSettings
    {
        static string[] Lines(string file)
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "ProjectSettings", file);
                if (File.Exists(path))
                {
                    return File.ReadAllLines(path).Select(l => l.Trim()).ToArray();
                }
            }
            return new string[0];
        }

        internal static IEnumerable<string> Read(string file, string key)
        {
            return Lines(file).Where(l => l.StartsWith(key)).Select(l => l.Substring(key.Length).Trim());
        }

        internal static List<string> Section(string file, string header)
        {
            return Lines(file).SkipWhile(l => l != header).Skip(1).TakeWhile(l => l.StartsWith("-")).Select(l => l.Substring(1).Trim()).ToList();
        }
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Unity's built-in layers, then the user layers of ProjectSettings/TagManager.asset (from 8 on); -1 when unknown.</summary>
        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(builtIn, layerName);
            if (index >= 0 && layerName != "")
            {
                return index;
            }
            List<string> layers = ProjectSettings.Section("TagManager.asset", "layers:");
            index = layers.IndexOf(layerName);
            return index >= 8 ? index : -1;
        }
    }

    /// <summary>
    /// Kept in memory, read from a file at first use and written by Save (and when the application
    /// quits). The file is UNITY_PLAYERPREFS if set, else PlayerPrefs.prefs in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.prefs"; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            string value = Uri.UnescapeDataString(parts[2]);
                            values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : "s") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    /// <summary>No scene files: loading destroys the scene's objects (bar DontDestroyOnLoad ones) at the
    /// end of the frame and raises sceneLoaded, where the host builds the new scene.</summary>
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static Scene active;

        /// <summary>The build settings' scene list, set by the host; an index beyond it has an empty name.</summary>
        public static List<string> scenesInBuild = new List<string>();

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // An index beyond the list still loads here, whereas Unity logs an error and loads
            // nothing.
            Engine.pendingScene = new Scene { buildIndex = sceneBuildIndex, name = sceneBuildIndex < scenesInBuild.Count ? scenesInBuild[sceneBuildIndex] : "" };
        }

        public static void LoadScene(string sceneName)
        {
            // A name missing from scenesInBuild still loads here with buildIndex -1; Unity logs an
            // error and loads nothing.
            Engine.pendingScene = new Scene { buildIndex = scenesInBuild.IndexOf(sceneName), name = sceneName };
        }

        internal static void RaiseLoaded(Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene { name = "", buildIndex = 0 };
        }
    }
}
