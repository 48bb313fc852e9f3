// Stand-in for the Unity engine's runtime services (Time, Input, Screen, PlayerPrefs, Application,
// Debug), its assets (Font, Sprite) and inspector attributes, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
    }

    /// <summary>Key state that the console driver sets: pressed for one frame, or held.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
    }

    public struct Resolution
    {
        public int width, height;
        public int refreshRate;

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        // As Unity's standalone player does, the last resolution is kept in PlayerPrefs and used on the next start.
        public static int width => PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920);
        public static int height => PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
        public static bool fullScreen { get; set; }

        /// <summary>
        /// A fixed list of four sizes, unlike Unity, which gives the full-screen resolutions that
        /// the monitor supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 },
        };

        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static void SetResolution(int newWidth, int newHeight, bool newFullScreen)
        {
            if (newWidth <= 0 || newHeight <= 0) return;
            PlayerPrefs.SetInt("Screenmanager Resolution Width", newWidth);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", newHeight);
            fullScreen = newFullScreen;
        }
    }

    /// <summary>PlayerPrefs kept in a file beside the program, so settings outlast a restart.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        public static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value ?? "");

        /// <summary>Forgets what was read, so the next read loads the file again (as a restart does).</summary>
        public static void Reload() => values = null;

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set writes the whole file at once, unlike Unity, which writes PlayerPrefs to
            // disk only on Save or when the application quits.
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + Escape(pair.Value));
            File.WriteAllLines(FilePath, lines);
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s) => s.Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\\\", "\\");
    }

    public static class Application
    {
        public static string streamingAssetsPath => Environment.GetEnvironmentVariable("STREAMING_ASSETS_PATH")
            ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only raises the flag that PlayerLoop.Run checks after each frame; the program keeps
        /// running until its driver stops, unlike Unity's player, which shuts down.
        /// </summary>
        public static void Quit() => PlayerLoop.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>A blank font: every character advances half the font size.</summary>
    public class Font : Object
    {
        public Font(string name) { this.name = name; }

        public bool RequestCharactersInTexture(string characters, int size, FontStyle style) => true;

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = new CharacterInfo { advance = Math.Max(1, size / 2) };
            return true;
        }
    }

    /// <summary>A blank sprite with a size.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 64, 64);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Does nothing here, unlike Unity, where it brings the layout of every canvas up to date
        /// at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }
}
