// Stand-in for the engine's services: virtual time, input, log, saved prefs, application,
// screen and quality settings, resources and the inspector's attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Virtual clock, input, log, saved prefs and engine settings, driven by the host one frame at
    /// a time. The host calls BeginFrame with a step, optionally BeginFixed and EndFixed around
    /// fixed updates, and Input.EndFrame. Many settings are fixed values instead of the device's.
    /// </summary>
    public static class Time
    {
        static float scaledDelta, unscaledDelta;
        static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333f;
        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        /// <summary>
        /// This is the plain scaled step, with no smoothing as in Unity.
        /// </summary>
        public static float smoothDeltaTime => scaledDelta;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;

        /// <summary>
        /// maximumDeltaTime is not applied here, unlike Unity, which caps a long frame's delta.
        /// realtimeSinceStartup also advances by the frame steps, not by the wall clock.
        /// </summary>
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
        internal static void BeginFixed() { inFixed = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1, Menu = 319 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The host's key: down for this frame.</summary>
        public static void Press(KeyCode k) { down.Add(k); }
        internal static void EndFrame() { down.Clear(); touches = new Touch[0]; }
        static bool held;
        /// <summary>The host's finger: on the screen (mouse button 0 down) from a press until its release.</summary>
        public static void Hold(bool on) { held = on; }
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        /// <summary>
        /// GetKeyUp and GetKey both report a key pressed this frame. In Unity, GetKeyUp is true on
        /// release and GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKeyUp(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => down.Contains(k);
        public static bool GetKeyDown(string k) => Enum.TryParse(k, true, out KeyCode c) && down.Contains(c);
        public static bool GetButtonDown(string b) => false;
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonDown(int b) => false;
        public static bool GetMouseButtonUp(int b) => false;
        /// <summary>
        /// Axes, the mouse position, mouse clicks and buttons always read as zero or false here.
        /// </summary>
        public static float GetAxis(string axis) => 0f;
        public static Vector3 mousePosition => Vector3.zero;
        static Touch[] touches = new Touch[0];
        /// <summary>The host's fingers on the screen for this frame.</summary>
        public static void Fingers(params Touch[] t) { touches = t; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
        public static bool multiTouchEnabled { get; set; }
    }

    public static class Debug
    {
        public static void Log(object m) { Console.WriteLine(m); }
        public static void Log(object m, Object context) { Console.WriteLine(m); }
        /// <summary>
        /// Warnings and errors go to the console exactly like Log, with no level shown.
        /// </summary>
        public static void LogWarning(object m) { Console.WriteLine(m); }
        public static void LogWarning(object m, Object context) { Console.WriteLine(m); }
        public static void LogError(object m) { Console.WriteLine(m); }
        public static void LogError(object m, Object context) { Console.WriteLine(m); }
        public static void LogFormat(string f, params object[] a) { Console.WriteLine(f, a); }
        public static void LogException(Exception e) { Engine.Report(e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static bool isDebugBuild => false;
    }

    /// <summary>Saved settings, kept in the file the host names (one "key\ttype\tvalue" a line).</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;

        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string v = Unescape(p[2]);
                values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        public static IEnumerable<KeyValuePair<string, object>> All => values;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => values.TryGetValue(key, out var v) && v is int i ? i : def;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float def) => values.TryGetValue(key, out var v) && v is float f ? f : def;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => values.TryGetValue(key, out var v) && v is string s ? s : def;
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Each change writes the whole file at once. Unity writes prefs only on Save or quit.
        /// </summary>
        public static void SetInt(string key, int v) { values[key] = v; Save(); }
        public static void SetFloat(string key, float v) { values[key] = v; Save(); }
        public static void SetString(string key, string v) { values[key] = v; Save(); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => Escape(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Ukrainian = 38, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        /// <summary>
        /// This is the system's temporary folder, not a per-app folder as in Unity. The platform
        /// flags and version are fixed.
        /// </summary>
        public static string persistentDataPath => Path.GetTempPath();
        public static string version => "1.0";
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static int levelCount => SceneManagement.SceneManager.sceneCountInBuildSettings;
        public static bool CanStreamedLevelBeLoaded(string name) => SceneManagement.SceneManager.IndexOf(name) >= 0;
        public static bool CanStreamedLevelBeLoaded(int index) => index >= 0 && index < levelCount;
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        /// <summary>
        /// This only prints the address; no browser opens.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class Screen
    {
        /// <summary>
        /// The screen size, DPI and orientation are fixed values. They are not read from a display.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 320;
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class QualitySettings
    {
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 2;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
        public static ShadowQuality shadows = ShadowQuality.All;
        public static float shadowDistance = 50;
    }
    public enum ShadowQuality { Disable, HardOnly, All }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogEndDistance = 300;
        public static float fogStartDistance;
        public static Color fogColor;
        public static float fogDensity;
        public static Color ambientLight;
    }

    /// <summary>Assets under Resources: the host registers them by path; text assets may also lie as
    /// files in Resources/ beside the program.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Func<Object> build) { factories[path] = build; loaded.Remove(path); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (!loaded.TryGetValue(path, out var o) || o == null)
            {
                if (factories.TryGetValue(path, out var f)) o = Engine.BuildAsset(f);
                else o = ReadText(path);
                if (o != null) loaded[path] = o;
            }
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
            => factories.Keys.Where(k => k.StartsWith(path)).Select(k => Load<T>(k)).Where(o => o != null).ToArray();

        static TextAsset ReadText(string path)
        {
            foreach (string ext in new[] { ".txt", ".json", ".bytes", ".csv" })
            {
                string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type u) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
