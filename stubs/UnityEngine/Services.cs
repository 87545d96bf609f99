// Stand-in for Unity's runtime services (UnityEngine: Debug, Application, SystemInfo, Screen, Camera, Input,
// PlayerPrefs, Resources; UnityEngine.SceneManagement: SceneManager), written for this project's player:
// the log goes to Debug.output, PlayerPrefs live in a JSON file, Resources read shipped JSON assets, and the
// host registers scene builders, sets the touch and presses keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Static services read and write process-wide state. PlayerPrefs load from the file on first
    /// access and Save writes them back, Input turns the host's held touch and pressed keys into
    /// per-frame state in BeginFrame, and a scene load asked for inside a frame waits for that
    /// frame's end.
    /// </summary>
    public static class Debug
    {
        public static TextWriter output = Console.Out;
        static void Write(string prefix, object message) => output.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        internal static void LogException(Exception e) => Write("Exception: ", e);
    }

    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        /// <summary>
        /// Gives Chinese when the LANG variable starts with zh and English otherwise, unlike Unity,
        /// which reads the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Chinese : SystemLanguage.English;
        /// <summary>
        /// A fixed name, unlike Unity, which returns the product name from the player settings.
        /// </summary>
        public static string productName => "Game";
        public static bool isPlaying => true;
        public static void Quit() { PlayerPrefs.Save(); Engine.SendApplicationQuit(); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string, unlike Unity, which gives an identifier of the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        /// <summary>
        /// Takes effect at once and ignores the fullscreen argument, unlike Unity, which applies
        /// the switch after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();
        public float orthographicSize = 5;
        const float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Also accepts a camera named MainCamera or Main Camera and otherwise falls back to the
        /// first enabled camera, unlike Unity, which returns only an enabled camera tagged
        /// MainCamera, or null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in s_cameras)
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera" || c.gameObject.name == "MainCamera" || c.gameObject.name == "Main Camera") return c;
                    first ??= c;
                }
                return first;
            }
        }
        internal override void OnAttach() => s_cameras.Add(this);
        internal override void OnDetach() => s_cameras.Remove(this);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var t = transform;
            float nx = (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, ny = (p.y / Screen.height * 2 - 1) * orthographicSize;
            return t.position + t.right * nx + t.up * ny + t.forward * p.z;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var t = transform;
            var d = w - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
            return new Vector3((x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (y / orthographicSize + 1) / 2 * Screen.height, z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static bool s_down, s_wasDown, s_overUI;
        static Vector2 s_pos, s_lastPos;
        static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>(), s_keysThisFrame = new HashSet<KeyCode>();
        static Touch[] s_touches = new Touch[0];

        public static int touchCount => s_touches.Length;
        public static Touch[] touches => (Touch[])s_touches.Clone();
        public static bool GetKeyDown(KeyCode key) => s_keysThisFrame.Contains(key);

        // Host: a held finger at a screen position (pixels, origin bottom-left); overUI marks it as over a UI object.
        public static void SetTouch(Vector2 screenPosition, bool overUI = false) { s_down = true; s_pos = screenPosition; s_overUI = overUI; }
        public static void ClearTouch() { s_down = false; }
        public static void PressKey(KeyCode key) => s_pressed.Add(key);
        internal static bool touchOverUI => s_touches.Length > 0 && s_overUI;
        internal static void ClearKeys() { s_pressed.Clear(); s_keysThisFrame.Clear(); s_touches = new Touch[0]; s_wasDown = false; }

        internal static void BeginFrame()
        {
            s_keysThisFrame.Clear();
            s_keysThisFrame.UnionWith(s_pressed);
            s_pressed.Clear();
            if (s_down)
                s_touches = new[] { new Touch { fingerId = 0, position = s_pos, phase = !s_wasDown ? TouchPhase.Began : s_pos != s_lastPos ? TouchPhase.Moved : TouchPhase.Stationary } };
            else if (s_wasDown)
                s_touches = new[] { new Touch { fingerId = 0, position = s_lastPos, phase = TouchPhase.Ended } };
            else s_touches = new Touch[0];
            s_wasDown = s_down;
            s_lastPos = s_pos;
        }
        internal static void EndFrame() => s_keysThisFrame.Clear();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_data;
        static string s_path;

        static Dictionary<string, object> Data
        {
            get { if (s_data == null) Reload(); return s_data; }
        }

        // Host: re-reads the file named by PLAYERPREFS_FILE (default playerprefs.json in the working folder).
        public static void Reload()
        {
            s_path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (string.IsNullOrEmpty(s_path)) s_path = "playerprefs.json";
            s_data = new Dictionary<string, object>();
            if (!File.Exists(s_path)) return;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(s_path));
                foreach (var p in doc.RootElement.EnumerateObject())
                    if (p.Value.ValueKind == JsonValueKind.String) s_data[p.Name] = p.Value.GetString();
                    else if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int i)) s_data[p.Name] = i;
                    else if (p.Value.ValueKind == JsonValueKind.Number) s_data[p.Name] = p.Value.GetSingle();
            }
            catch (JsonException e) { Debug.LogError("PlayerPrefs file " + s_path + " unreadable: " + e.Message); }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);

        public static void Save()
        {
            if (s_data == null) return;
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var kv in s_data)
                    switch (kv.Value)
                    {
                        case int i: w.WriteNumber(kv.Key, i); break;
                        case float f: w.WriteNumber(kv.Key, f); break;
                        default: w.WriteString(kv.Key, (string)kv.Value); break;
                    }
                w.WriteEndObject();
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(s_path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(s_path, ms.ToArray());
        }
    }

    public static class Resources
    {
        // Reads <app folder>/Resources/<path>.json; a ScriptableObject type is created and filled from it.
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// Loads only ScriptableObject types from JSON files and gives null for any other type,
        /// unlike Unity, which loads any asset type from the Resources folders.
        /// </summary>
        static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            var so = ScriptableObject.CreateInstance(type);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            so.name = Path.GetFileName(path);
            return so;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> s_scenes = new Dictionary<int, (string, Action)>();
        static int? s_pending;

        // Host: the builder called when the scene of that build index loads.
        public static void Register(int buildIndex, string name, Action build) => s_scenes[buildIndex] = (name, build);

        // Inside a frame the load happens at its end; called by the host between frames it happens at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!s_scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_pending = sceneBuildIndex;
            if (!Engine.s_inFrame) RunPendingLoad();
        }

        internal static void ClearPending() => s_pending = null;

        internal static void RunPendingLoad()
        {
            if (s_pending is not int index) return;
            s_pending = null;
            Engine.DestroyScene();
            s_scenes[index].build?.Invoke();
        }
    }
}
