// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): static services (Time, Application, Screen,
// Debug, Random, PlayerPrefs, Resources, SceneManager), attributes, and the Android bridge classes (not a device here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        // Each frame lasts 1 / Application.targetFrameRate seconds (60 when unset), scaled by timeScale.
        public static float unscaledDeltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; internal set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string LastOpenedURL { get; private set; }
        public static void OpenURL(string url) { LastOpenedURL = url; Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Console.Error.WriteLine("Application.Quit"); }
    }

    public static class QualitySettings { public static int vSyncCount = 1; }
    public static class Input { public static bool multiTouchEnabled = true; }
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Engine.LogException(e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();
        public static void InitState(int seed) { _rng = new System.Random(seed); }
        public static float value { get { return (float)_rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return min >= max ? min : _rng.Next(min, max); } // max exclusive
    }

    // One JSON file, written on every change; the host sets FilePath (default "playerprefs.json" in the working directory).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _data;
        static string _path = "playerprefs.json";
        public static string FilePath
        {
            get { return _path; }
            set { _path = value; _data = null; Data(); }
        }
        static Dictionary<string, object> Data()
        {
            if (_data != null) return _data;
            _data = new Dictionary<string, object>();
            if (File.Exists(_path))
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(_path));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind == JsonValueKind.String) _data[p.Name] = p.Value.GetString();
                    else if (p.Value.ValueKind == JsonValueKind.Number)
                        _data[p.Name] = p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
                }
            }
            return _data;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data().TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Data().TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Data().TryGetValue(key, out var v) ? (v is float f ? f : v is int i ? i : defaultValue) : defaultValue; }
        public static void SetString(string key, string value) { Data()[key] = value ?? ""; Save(); }
        public static void SetInt(string key, int value) { Data()[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data()[key] = value; Save(); }
        public static bool HasKey(string key) { return Data().ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data().Remove(key)) Save(); }
        public static void DeleteAll() { Data().Clear(); Save(); }
        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(_path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var kv in Data())
                {
                    if (kv.Value is int i) w.WriteNumber(kv.Key, i);
                    else if (kv.Value is float f) w.WriteNumber(kv.Key, f);
                    else w.WriteString(kv.Key, (string)kv.Value);
                }
                w.WriteEndObject();
            }
            File.WriteAllBytes(_path, ms.ToArray());
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
        public override string ToString() { return _text; }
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

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (_assets.TryGetValue(path, out var a) && !a._destroyed) return a;
                var g = new GameObject(Path.GetFileName(path)) { _hold = true, _asset = true, _prefabPath = path };
                Engine._roots.Remove(g);
                if (HasBuilder(path)) Build(path, g);
                _assets[path] = g;
                return g;
            }
            return null; // sprites, audio, materials: not in the repo
        }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static void UnloadUnusedAssets() { }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t0) { m_Type0 = t0; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
        public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
    }

    // Not an Android device: calls answer an empty AndroidJavaObject when one is asked for, default otherwise.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        internal AndroidJavaObject() { }
        static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
        public T Get<T>(string fieldName) { return Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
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
                op.isDone = true;
                op.InvokeCompleted();
            }
        }
        internal static void ResetPending() { _pending.Clear(); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void InvokeCompleted() { completed?.Invoke(this); }
    }
}
