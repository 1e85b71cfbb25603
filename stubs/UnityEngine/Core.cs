// Stand-in for Unity's Time, Input, Event, Screen, Cursor, Application, PlayerPrefs and Debug.
// Input is fed by the start's command script; PlayerPrefs live in a file in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>
        /// An axis or button that was never held reads 0 or false here, where Unity throws for a
        /// name missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        /// <summary>The host holds a button, or sets an axis to a value, until Release.</summary>
        public static void Hold(string name, float value = 1f)
        {
            axes[name] = value;
            if (held.Add(name)) down.Add(name);
        }

        public static void Release(string name)
        {
            axes.Remove(name);
            if (held.Remove(name)) up.Add(name);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
        }
    }

    public enum KeyCode { None, Escape }

    public enum EventType { KeyDown, KeyUp }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public KeyCode keyCode;

        /// <summary>A key-down event from a key name such as "[esc]" or "escape".</summary>
        public static Event KeyboardEvent(string key)
        {
            string k = key.Trim('[', ']').ToLowerInvariant();
            // Only esc or escape get a key code here, and any other key gives None.
            return new Event { type = EventType.KeyDown, keyCode = k == "esc" || k == "escape" ? KeyCode.Escape : KeyCode.None };
        }

        public override bool Equals(object obj) => obj is Event e && e.type == type && e.keyCode == keyCode;
        public override int GetHashCode() => HashCode.Combine(type, keyCode);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, where Unity gives the window's size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        /// <summary>The data folder: GAME_DATA_DIR, else "data" in the working folder.</summary>
        public static string persistentDataPath => Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data");

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh") ? SystemLanguage.Chinese : lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>A JSON file in the data folder, as the stand-ins keep what they save.</summary>
    internal static class DataFile
    {
        internal static string PathOf(string name) => Path.Combine(Application.persistentDataPath, name);

        /// <summary>The file's value, or a new one while there is no file.</summary>
        internal static T Read<T>(string name) where T : new() =>
            File.Exists(PathOf(name)) ? JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(name))) : new T();

        internal static void Write<T>(string name, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
            File.WriteAllText(PathOf(name), JsonSerializer.Serialize(value));
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";

        static Dictionary<string, string> Read() => DataFile.Read<Dictionary<string, string>>(FileName);

        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            DataFile.Write(FileName, prefs);
        }

        public static float GetFloat(string key, float defaultValue) =>
            Read().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Write(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Write(key, value);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
