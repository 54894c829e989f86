// Stand-in for the Unity engine (not the real engine): Time, Random, Screen, Cursor, Application, PlayerPrefs and other static services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;       // scaled time, kept in double so waits do not drift
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The new size and mode take effect at once here, while Unity applies a resolution change
        /// only when the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public enum SystemLanguage { Arabic, English, French, German, Russian, Swedish, Turkish, Unknown }
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsPlayer, OSXPlayer }

    public static class Application
    {
        /// <summary>
        /// A fixed string is returned here, while Unity returns the version set in the project's
        /// player settings.
        /// </summary>
        public static string version { get { return "1.50"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string lastOpenedURL;
        // The browser that opens: one line with the URL, as Debug.Log writes.
        public static void OpenURL(string url) { lastOpenedURL = url; Console.Out.WriteLine("Opening URL: " + url); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Does nothing here, so preferences stay only in memory until the host calls SaveToFile,
        /// while Unity's Save writes them to disk.
        /// </summary>
        public static void Save() { }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        // Host API: every stored key with its int, float or string value.
        public static IEnumerable<KeyValuePair<string, object>> All { get { return new List<KeyValuePair<string, object>>(prefs); } }

        // Host API: one "key<TAB>type<TAB>value" line per key, type i, f or s, invariant culture;
        // backslash, tab and line breaks are escaped. A missing file gives empty prefs.
        public static void LoadFromFile(string path)
        {
            prefs.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[0]), value = Unescape(parts[2]);
                if (parts[1] == "i") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[1] == "f") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[1] == "s") prefs[key] = value;
            }
        }
        public static void SaveToFile(string path)
        {
            var sb = new StringBuilder();
            foreach (var kv in prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
    }

    // No remote configuration is fetched: every key gives the default.
    public static class RemoteSettings
    {
        public static float GetFloat(string key, float defaultValue = 0f) { return defaultValue; }
    }

    // Ray casts against the colliders of active scene objects.
    public static class Physics
    {
        // The hits within maxDistance, in no particular order, as many as results holds.
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance)
        {
            int count = 0;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance = collider.Enter(ray);
                if (distance < 0f || distance > maxDistance || count == results.Length) continue;
                results[count++] = new RaycastHit { distance = distance, point = ray.origin + ray.direction * distance, collider = collider };
            }
            return count;
        }

        // The nearest hit within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = new RaycastHit[Object.FindObjectsOfType<Collider>().Length];
            int count = RaycastNonAlloc(ray, hits, maxDistance);
            hitInfo = default(RaycastHit);
            for (int i = 0; i < count; i++)
                if (hitInfo.collider == null || hits[i].distance < hitInfo.distance) hitInfo = hits[i];
            return count > 0;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // Host API: makes an asset (e.g. a prefab GameObject) loadable by name.
        public static void Register(string name, Object asset) { assets[name] = asset; }
        internal static void Clear() { assets.Clear(); }
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) && o ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard last;
        public string text;
        public bool done;
        public bool wasCanceled;
        public bool active;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            last = new TouchScreenKeyboard { text = text ?? "", active = true };
            return last;
        }

        // Host API: the keyboard the game opened last, while it is still open.
        public static TouchScreenKeyboard current { get { return last != null && last.active ? last : null; } }
        internal static void Clear() { last = null; }
        public void Finish(string text) { this.text = text; done = true; active = false; }
    }
}
