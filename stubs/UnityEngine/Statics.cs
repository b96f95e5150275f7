// Stand-in for the Unity engine (not available here): time, input, screen, device, application,
// logging, saved preferences, resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_timeScale = 1f;
        internal static bool InFixedStep;
        private static float s_deltaTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Only advances by the frame times the host passes to BeginFrame, whereas Unity's value
        /// follows the real clock, even during a long frame or a pause.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return InFixedStep ? fixedDeltaTime : s_deltaTime; } }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            s_deltaTime = dt * s_timeScale;
            time += s_deltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = s_deltaTime = 0;
            frameCount = 0;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Mouse0 = 323 }

    public static class Input
    {
        private static bool s_mouseDownQueued, s_mouseDown, s_escapeQueued, s_escape;

        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        /// <summary>
        /// Only button 0 and only the Escape and Mouse0 keys can read as down here; every other
        /// button or key gives false, unlike Unity, which reports all of them.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape ? s_escape : key == KeyCode.Mouse0 && s_mouseDown; }

        /// <summary>The host's tap: the mouse button is down during the next frame.</summary>
        public static void QueueTap() { s_mouseDownQueued = true; }

        /// <summary>The host's back key: Escape is down during the next frame.</summary>
        public static void QueueBackKey() { s_escapeQueued = true; }

        internal static void BeginFrame()
        {
            s_mouseDown = s_mouseDownQueued;
            s_escape = s_escapeQueued;
            s_mouseDownQueued = s_escapeQueued = false;
        }

        internal static void EndFrame() { s_mouseDown = s_escape = false; }
    }

    public enum ScreenOrientation { Unknown, Portrait, LandscapeLeft, AutoRotation }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            orientation = ScreenOrientation.Portrait;
        }
    }

    /// <summary>The host stands in for a mid-range phone; the environment variable
    /// GAME_DEVICE_MEMORY_MB, read at start, sets its memory in MB (3072 when unset).</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Host Phone";
        /// <summary>
        /// A fixed string, the same on every run, whereas Unity returns an identifier that differs
        /// from device to device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "host-device"; } }
        public static int systemMemorySize { get; set; } = int.TryParse(Environment.GetEnvironmentVariable("GAME_DEVICE_MEMORY_MB"), out var memory) ? memory : 3072;
    }

    public enum SystemLanguage { Arabic = 1, Indonesian = 20, Thai = 36, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.DataPath);
                return Engine.DataPath;
            }
        }

        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.example.ballgame"; } }
        public static int targetFrameRate { get; set; } = 60;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Engine.Print("[open url] " + url); }

        /// <summary>Ends the host after the current command.</summary>
        public static void Quit()
        {
            Engine.Print("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        /// <summary>A development build: the environment variable GAME_DEVELOPMENT_BUILD is "1" at start.</summary>
        public static bool isDebugBuild { get; } = Environment.GetEnvironmentVariable("GAME_DEVELOPMENT_BUILD") == "1";

        public static void Log(object message) { Engine.Print("[log] " + message); }
        public static void LogError(object message) { Engine.Print("[error] " + message); }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            Engine.Print("[exception] " + exception);
        }
    }

    /// <summary>Kept in a file in persistentDataPath, written at every change, so it survives a restart.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
        }

        private static Store s_store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Data
        {
            get
            {
                if (s_store == null)
                {
                    s_store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_store;
            }
        }

        internal static void Reload() { s_store = null; }

        /// <summary>Every key with its value, for the host's prefs command.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All()
        {
            return Data.Ints.Select(p => new KeyValuePair<string, object>(p.Key, p.Value)).OrderBy(p => p.Key, StringComparer.Ordinal);
        }

        public static int GetInt(string key, int defaultValue = 0) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { Data.Ints[key] = value; Save(); }

        public static void DeleteAll()
        {
            s_store = new Store();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data)); }
    }

    public static class Resources
    {
        /// <summary>The prefab the host registered under path (Engine.RegisterPrefab), or null.</summary>
        public static Object Load(string path) { return Engine.LoadPrefab(path); }
        /// <summary>
        /// Frees nothing and returns a fresh operation, whereas Unity unloads the assets that
        /// nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>
        /// Searches only the game objects in Engine.LiveObjects and their components, whereas
        /// Unity's version also returns loaded assets such as textures and materials.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.LiveObjects.Cast<Object>().Concat(Engine.LiveObjects.SelectMany(go => go._components)).OfType<T>().ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in Unity, the load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
