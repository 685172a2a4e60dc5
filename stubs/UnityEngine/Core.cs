// Stand-in for the Unity engine (UnityEngine): the engine services (time, input, log, application, screen, prefs, resources).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Attributes
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public sealed class Debug
    {
        /// <summary>
        /// The log callback gets an empty stack trace here, where Unity passes the trace of the
        /// logging call. Each message is also echoed through Engine.Show.
        /// </summary>
        static void Write(string text, string stack, LogType type)
        {
            Engine.Show("log: " + text);
            if (Application.handler != null) Application.handler(text, stack, type);
        }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Write(Text(message), "", LogType.Log); }
        public static void LogError(object message) { Write(Text(message), "", LogType.Error); }
        public static void LogWarning(object message) { Write(Text(message), "", LogType.Warning); }
        /// <summary>
        /// The context object is ignored, while Unity uses it to point at that object in the
        /// editor.
        /// </summary>
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogException(Exception exception)
        {
            Engine.Show("log: exception " + exception);
            if (Application.handler != null)
                Application.handler(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public sealed class AsyncOperation : YieldInstruction, IYieldWait
    {
        internal bool done;
        bool IYieldWait.keepWaiting { get { return !done; } }
    }
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static string level, madeDir;
        internal static LogCallback handler;
        internal static void Reset() { level = null; handler = null; }

        public static string loadedLevelName { get { return level; } }
        /// <summary>
        /// These are fixed answers that report a running player outside the editor, while Unity
        /// reports the actual mode.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Unity uses a per-platform folder named after the company and product. This stub uses the
        /// LAB_DATA environment variable or, when that is unset or empty, .lab in the user's home
        /// folder, and creates the folder when the path changes.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("LAB_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lab");
                if (p != madeDir) { Directory.CreateDirectory(p); madeDir = p; }
                return p;
            }
        }
        public static void LoadLevel(string levelName) { LoadLevelAsync(levelName); }
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Engine.pendingLoad = levelName;
            if (Engine.pendingOp == null) Engine.pendingOp = new AsyncOperation();
            return Engine.pendingOp;
        }
        /// <summary>
        /// Only sets Engine.quit, which ends Engine.Run's loop, and prints a line, while Unity
        /// closes the player.
        /// </summary>
        public static void Quit() { Engine.quit = true; Engine.Show("quit"); }
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Engine.Show("url " + url); }
        public static void RegisterLogCallback(LogCallback handler) { Application.handler = handler; }
    }

    /// <summary>
    /// Time moves only when Engine.Frame calls Advance, by a fixed 1/30 second per frame (scaled by
    /// timeScale for time and deltaTime). So realtimeSinceStartup counts frames rather than reading
    /// the wall clock as Unity does.
    /// </summary>
    public sealed class Time
    {
        internal static double now, real;
        internal static float delta, scale = 1;
        internal static int frames;
        internal static void Advance()
        {
            delta = scale / 30f;
            now += delta;
            real += 1 / 30.0;
            frames++;
        }
        internal static void Reset() { now = real = 0; delta = 0; scale = 1; frames = 0; }

        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return delta; } }
        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float unscaledTime { get { return (float)real; } }
        public static int frameCount { get { return frames; } }
    }

    public enum KeyCode
    {
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Backslash = 92,
        A = 97,
        C = 99,
        D,
        E,
        G = 103,
        I = 105,
        M = 109,
        N,
        O,
        Q = 113,
        S = 115,
        T,
        U,
        V,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10
    }
    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), clicked = new HashSet<int>();
        static Vector3 mouse;
        static string typed = "";
        internal static void EndFrame() { down.Clear(); clicked.Clear(); typed = ""; }
        internal static void Reset() { EndFrame(); held.Clear(); buttons.Clear(); mouse = new Vector3(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return clicked.Contains(button); }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool anyKeyDown { get { return down.Count > 0 || clicked.Count > 0; } }
        public static string inputString { get { return typed; } }
        // Backspace is also typed, as '\b'.
        public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); if (key == KeyCode.Backspace) typed += "\b"; }
        public static void Type(string text) { typed += text; }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        public static void SetMouseButton(int button, bool down)
        {
            if (!down) buttons.Remove(button);
            else if (buttons.Add(button)) clicked.Add(button);
        }
        public static void SetMousePosition(Vector3 position) { mouse = position; }
    }

    public struct Resolution
    {
        int w, h;
        internal Resolution(int width, int height) { w = width; h = height; }
        public int width { get { return w; } }
        public int height { get { return h; } }
    }
    // The size and full-screen mode are kept between runs in PlayerPrefs, as the engine keeps them in its preferences.
    public sealed class Screen
    {
        const string W = "Screenmanager Resolution Width", H = "Screenmanager Resolution Height", F = "Screenmanager Is Fullscreen mode";
        static int Pref(string key, int start) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : start; }
        public static int width { get { return Pref(W, 1280); } }
        public static int height { get { return Pref(H, 720); } }
        public static bool fullScreen { get { return Pref(F, 0) == 1; } }
        /// <summary>
        /// A fixed list of five sizes, while Unity lists the display's modes.
        /// </summary>
        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution(1024, 768), new Resolution(1280, 720), new Resolution(1366, 768), new Resolution(1600, 900), new Resolution(1920, 1080) }; }
        }
        public static void SetResolution(int width, int height, bool fullscreen) { PlayerPrefs.SetInt(W, width); PlayerPrefs.SetInt(H, height); PlayerPrefs.SetInt(F, fullscreen ? 1 : 0); }
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file;
        internal static void Reset() { prefs = null; }
        static Dictionary<string, object> All()
        {
            string f = Path.Combine(Application.persistentDataPath, "prefs.txt");
            if (prefs != null && f == file) return prefs;
            prefs = new Dictionary<string, object>();
            file = f;
            if (File.Exists(f))
                foreach (var line in File.ReadAllLines(f))
                {
                    var p = line.Split(' ');
                    if (p.Length != 3) continue;
                    string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                    prefs[k] = p[0] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : v;
                }
            return prefs;
        }
        static T Get<T>(string key, T defaultValue) { return All().TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        /// <summary>
        /// Every set rewrites prefs.txt at once, where Unity writes to disk on PlayerPrefs.Save or
        /// on quit.
        /// </summary>
        static void Put(string key, object value) { All()[key] = value; Save(); }

        public static int GetInt(string key) { return Get(key, 0); }
        public static void SetInt(string key, int value) { Put(key, value); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Put(key, value ?? ""); }
        public static bool HasKey(string key) { return All().ContainsKey(key); }
        static void Save()
        {
            var lines = new List<string>();
            foreach (var p in All())
                lines.Add((p.Value is int ? "int " : "string ") + Uri.EscapeDataString(p.Key) + " "
                    + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(file, lines);
        }
    }

    public sealed class Resources
    {
        /// <summary>
        /// Only a .wav or .txt file in a Resources folder beside the program is found, the WAV
        /// first, as a silent AudioClip or a TextAsset, rather than Unity's built assets.
        /// </summary>
        public static Object Load(string path)
        {
            string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"), w = Path.ChangeExtension(f, ".wav");
            // A WAV file gives a (silent) clip as long as its data: data bytes / byte rate.
            if (File.Exists(w)) { byte[] b = File.ReadAllBytes(w); return AudioClip.Create(Path.GetFileName(path), (b.Length - 44) / (float)BitConverter.ToInt32(b, 28)); }
            if (!File.Exists(f)) return null;
            var t = new TextAsset();
            t.name = Path.GetFileName(path);
            t.text = File.ReadAllText(f);
            return t;
        }
    }

    public enum ScaleMode
    {
        ScaleToFit = 2
    }
    public sealed class Event
    {
        /// <summary>
        /// Ignores its key and returns a blank event, while Unity parses the key string.
        /// </summary>
        public static Event KeyboardEvent(string key) { return new Event(); }
    }
    public class GUI
    {
        /// <summary>
        /// Draws nothing and never reports a click, where Unity draws the control and returns true
        /// when it is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }
}
