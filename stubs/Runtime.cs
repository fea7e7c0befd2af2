// Stand-in for UnityEngine's runtime services (Time, Input, PlayerPrefs, Debug, Display, Screen,
// Application): the host (StandIn.Engine) sets time, keys, axes, touches and the screen; PlayerPrefs
// is a small text file; Debug writes to the console; there is no renderer and no device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape, Semicolon }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Kept in a text file, one "key TAB value" a line, read back on first use.</summary>
    public static class PlayerPrefs
    {
        static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        /// <summary>Host: the file the preferences are kept in.</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) ? float.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R");
        public static void Save() => File.WriteAllLines(path, Values.Select(kv => kv.Key + "\t" + kv.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Display
    {
        /// <summary>Host: the connected displays.</summary>
        public static Display[] displays = { new Display() };
        public bool active;
        public void Activate() => active = true;
    }

    public static class Screen
    {
        /// <summary>Host: the screen size in pixels.</summary>
        public static int width = 1920, height = 1080;
    }

    public static class Application
    {
        /// <summary>Sends OnApplicationQuit to every behaviour; the host ends its loop (Engine.QuitRequested).</summary>
        public static void Quit()
        {
            foreach (var g in Engine.SceneObjects()) Engine.SendAll(g, "OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }
}
