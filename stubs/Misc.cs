// Stand-in for the Unity engine's core: time, application and scenes, resources, stored prefs, input,
// logging, gizmos, screen, inspector attributes and UnityEvent, written from what the game's scripts
// and the other stand-ins call. EngineHost sets what the engine would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        // Done at the end of the frame.
        public static void LoadLevel(int index) { EngineHost.pendingLevel = index; }
        public static int loadedLevel { get { return EngineHost.loadedLevel; } }
        public static int levelCount
        {
            get { int n = 0; foreach (var k in EngineHost.scenes.Keys) n = Math.Max(n, k + 1); return n; }
        }
        /// <summary>
        /// Any UI culture other than Russian reads as English here, while Unity's SystemLanguage
        /// names many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English; }
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            return EngineHost.resources.TryGetValue(path, out o) ? o : null;
        }
    }

    // Written back to EngineHost.PrefsPath on each change: a line per key, "i"/"s" TAB key TAB value.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string file;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && file == EngineHost.PrefsPath) return data;
                data = new Dictionary<string, object>();
                file = EngineHost.PrefsPath;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        int i;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        if (p[0] == "s") data[key] = v;
                        else if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) data[key] = i;
                    }
                return data;
            }
        }

        /// <summary>
        /// Every SetInt or SetString rewrites the whole file at once, whereas Unity keeps changes
        /// in memory until PlayerPrefs.Save or application quit.
        /// </summary>
        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in data)
                sb.Append(kv.Value is int ? "i\t" : "s\t").Append(Escape(kv.Key)).Append('\t')
                  .Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            File.WriteAllText(file, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue) { return Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Data[key] = value; Write(); }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; Write(); }
        public static void DeleteAll()
        {
            data = new Dictionary<string, object>();
            file = EngineHost.PrefsPath;
            if (File.Exists(file)) File.Delete(file);
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    // What the host set for the current frame; "up" events last one frame.
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> held = new HashSet<string>(), ups = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool mouseHeld;

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which counts the touches on the screen this frame.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return ups.Contains(buttonName); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Only the left button (0) can read as held here, while Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        internal static void EndFrame() { ups.Clear(); keysUp.Clear(); }
        internal static void Clear()
        {
            axes.Clear(); held.Clear(); EndFrame();
            mousePosition = Vector3.zero;
            mouseHeld = false;
            simulateMouseWithTouches = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.Out.WriteLine(message); }
        /// <summary>
        /// Errors go to standard output just like plain messages, and Log ignores its context
        /// object, unlike Unity, which marks errors as such in its console.
        /// </summary>
        public static void LogError(object message) { Console.Out.WriteLine(message); }
        /// <summary>
        /// Draws nothing here, while Unity draws the ray in the editor's scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class MultilineAttribute : Attribute { public MultilineAttribute(int lines) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}
