// Stand-in for the Unity engine: Time, Application, scenes, PlayerPrefs, Input, Debug and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float fixedStep = 0.02f;
        internal static bool inFixedStep;
        static float scaledDelta;
        static float levelLoadTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Simulated time, not the wall clock Unity reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; }
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
        public static float deltaTime { get { return inFixedStep ? fixedStep : scaledDelta; } }
        public static float unscaledDeltaTime { get { return fixedStep; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        /// <summary>
        /// Every frame lasts exactly fixedDeltaTime scaled by timeScale, and unscaled time and
        /// unscaledDeltaTime use fixedDeltaTime too, unlike Unity, which measures each frame's real
        /// length.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            scaledDelta = fixedStep * timeScale;
            time += scaledDelta;
            unscaledTime += fixedStep;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset()
        {
            time = 0f; unscaledTime = 0f; frameCount = 0; timeScale = 1f; fixedStep = 0.02f; scaledDelta = 0f; levelLoadTime = 0f;
        }

        static Time() { timeScale = 1f; }
    }

    public static class Application
    {
        static bool playing = true;

        public static bool isPlaying { get { return playing; } }
        /// <summary>
        /// Fixed at false, while Unity returns true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// The working directory, not the Assets or player data folder Unity gives.
        /// </summary>
        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }

        /// <summary>Edit mode (false) or play mode (true): the host sets it, as the editor does.</summary>
        public static void SetPlaying(bool value) { playing = value; }

        public static string persistentDataPath
        {
            get
            {
                // An environment variable or a PersistentData folder under the working directory
                // stands in for Unity's per-platform user folder.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Logs and flags the host instead of closing the player as Unity does.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only logs; Unity opens the address.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name, SceneManagement.LoadSceneMode.Additive); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        /// <summary>
        /// Kept in a tab-separated text file, not the platform store Unity uses.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split(new[] { '\t' }, 3);
                        if (p.Length < 3) continue;
                        if (p[1] == "i") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                        else if (p[1] == "f") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                        else values[p[0]] = p[2];
                    }
                return values;
            }
        }

        /// <summary>Forgets what is in memory, so the next read comes from the file (a new run of the program).</summary>
        public static void Reload() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in Values)
            {
                string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                lines.Add(p.Key + "\t" + kind + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();

        /// <summary>The host presses (true) or releases (false) a key; the game sees it from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key); else held.Remove(key);
        }

        internal static void NextFrame()
        {
            current = new HashSet<KeyCode>(held);
        }

        internal static void Reset() { held.Clear(); current.Clear(); }

        public static bool GetKey(KeyCode key) { return current.Contains(key); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        /// <summary>
        /// The drawing calls do nothing; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host hands in an asset under its path (the project's art and prefabs are not in the code).</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }

        internal static void Reset() { assets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // A blank placeholder of the type asked, unless the host handed in the asset.
        public static Object Load(string path, Type type)
        {
            Object found;
            if (assets.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject go = Engine.MakePrefab(new GameObject(path));
                assets[path] = go;
                return go;
            }
            Object blank = (Object)Engine.NewInstance(type);
            blank.name = path;
            return blank;
        }

        /// <summary>
        /// Finishes at once, where Unity completes the request on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            ResourceRequest r = new ResourceRequest { asset = Load(path) };
            r.progress = 1f;
            r.isDone = true;
            return r;
        }

        public static void UnloadAsset(Object asset) { }

        public static Object GetBuiltinResource(Type type, string path) { return Load(path, type); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> buildScenes = new List<string>();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scenes of the build, in order (their build indices); a scene not named here takes the next index.</summary>
        public static void SetBuildScenes(params string[] names) { buildScenes.Clear(); buildScenes.AddRange(names); }

        internal static void Reset() { active = new Scene { name = "", buildIndex = -1 }; sceneLoaded = null; }

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// An unknown name is appended with the next index, where Unity refuses a scene missing
        /// from the build settings.
        /// </summary>
        static int IndexOf(string name)
        {
            int i = buildScenes.IndexOf(name);
            if (i < 0) { buildScenes.Add(name); i = buildScenes.Count - 1; }
            return i;
        }

        public static void LoadScene(string name) { Engine.pendingScene = name; }
        public static void LoadScene(int index) { LoadScene(buildScenes[index]); }

        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.complete = () => Load(name, mode);
            Engine.operations.Add(op);
            return op;
        }

        internal static void Load(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single) Engine.UnloadScene();
            bool first = active.buildIndex < 0;
            active = new Scene { name = name, buildIndex = IndexOf(name) };
            Time.LevelLoaded();
            Debug.Log("scene loaded: " + name);
            if (Engine.SceneBuilder != null) Engine.LoadObjects(() => Engine.SceneBuilder(name));
            if (first) return; // the engine sends no OnLevelWasLoaded for the scene it starts with
            Engine.SendToAll("OnLevelWasLoaded", active.buildIndex);
            if (sceneLoaded != null) sceneLoaded(active, mode);
        }
    }
}
