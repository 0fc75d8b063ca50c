// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): static services (Time, Application, Screen,
// Debug, Random, PlayerPrefs, Resources, SceneManager), attributes, and the Android bridge classes (not a device here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Static services that hold settings and answer fixed values; saved preferences live in one
    /// JSON file, text assets are read from disk, and prefabs and scenes come from builders the
    /// host registers, with asynchronous scene loads finished by StepAsync at frame start.
    /// </summary>
    public static class Time
    {
        // Each frame lasts 1 / Application.targetFrameRate seconds (60 when unset), scaled by timeScale.
        internal static float unscaledDeltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Arabic, Chinese, Dutch, English, French, German, Japanese, Korean, Russian, ChineseSimplified, ChineseTraditional
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string LastOpenedURL { get; private set; }
        /// <summary>
        /// Only records and prints the address; Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedURL = url; Console.WriteLine("OpenURL " + url); }
    }

    public static class QualitySettings { public static int vSyncCount = 1; }
    public static class Input { public static bool multiTouchEnabled = true; }
    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size here, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();
        public static void InitState(int seed) { _rng = new System.Random(seed); }
        /// <summary>
        /// NextDouble never returns 1, so max itself is never produced, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }
    }

    // One JSON file, written on every change; the host sets FilePath (default "playerprefs.json" in the working directory).
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _data;
        static string _path = "playerprefs.json";
        public static string FilePath
        {
            get { return _path; }
            set { _path = value; _data = null; Data(); }
        }
        static Dictionary<string, string> Data()
        {
            if (_data != null) return _data;
            _data = new Dictionary<string, string>();
            if (File.Exists(_path))
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(_path));
                foreach (var p in doc.RootElement.EnumerateObject())
                    if (p.Value.ValueKind == JsonValueKind.String) _data[p.Name] = p.Value.GetString();
            }
            return _data;
        }
        public static string GetString(string key) { return Data().TryGetValue(key, out var v) ? v : ""; }
        public static void SetString(string key, string value) { Data()[key] = value ?? ""; Save(); }
        static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(_path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var kv in Data()) w.WriteString(kv.Key, kv.Value);
                w.WriteEndObject();
            }
            File.WriteAllBytes(_path, ms.ToArray());
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        internal TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    // Text files are read from Resources/<path>.json|.txt beside the running assembly; prefab content comes from the
    // builders the host registers; art (sprites) is missing.
    public static class Resources
    {
        static readonly Dictionary<string, Action<GameObject>> _builders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, GameObject> _assets = new Dictionary<string, GameObject>();

        public static void RegisterPrefab(string path, Action<GameObject> build) { _builders[path] = build; _assets.Remove(path); }
        internal static bool HasBuilder(string path) { return _builders.ContainsKey(path); }
        internal static void Build(string path, GameObject go)
        {
            try { _builders[path](go); }
            catch (Exception e) { Engine.LogException(e); }
        }
        internal static void ResetAssets() { _assets.Clear(); }

        // The game loads text assets and prefabs only.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
                }
                return null;
            }
            if (typeof(T) == typeof(GameObject))
            {
                if (_assets.TryGetValue(path, out var a) && !a._destroyed) return a as T;
                var g = new GameObject(Path.GetFileName(path)) { _hold = true, _asset = true, _prefabPath = path };
                Engine._roots.Remove(g);
                if (HasBuilder(path)) Build(path, g);
                _assets[path] = g;
                return g as T;
            }
            return null; // sprites, audio, materials: not in the repo
        }
        /// <summary>
        /// Always an empty array here, whereas Unity returns every asset of that type found under
        /// the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }

    // Not an Android device: calls answer an empty AndroidJavaObject when one is asked for, default otherwise.
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }
        static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
        public T Get<T>(string fieldName) { return Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are builders registered by the host per build index; nothing is ever unloaded.
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
        static readonly List<(AsyncOperation op, int index)> _pending = new List<(AsyncOperation, int)>();

        public static void RegisterScene(int buildIndex, Action build) { _scenes[buildIndex] = build; }
        /// <summary>
        /// Runs the registered builder at once, inside this call, while Unity finishes a LoadScene
        /// in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Build(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            _pending.Add((op, sceneBuildIndex));
            return op;
        }
        static void Build(int index)
        {
            if (!_scenes.TryGetValue(index, out var b)) { Debug.LogError("Scene with build index " + index + " is not registered"); return; }
            try { b(); } catch (Exception e) { Engine.LogException(e); }
        }
        // Called at the start of each frame: progress 0.9 the frame after the request, then the scene once activation is allowed.
        internal static void StepAsync()
        {
            foreach (var (op, index) in _pending.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
                if (!op.allowSceneActivation) continue;
                _pending.RemoveAll(p => p.op == op);
                Build(index);
                op.progress = 1f;
            }
        }
        internal static void ResetPending() { _pending.Clear(); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
    }
}
