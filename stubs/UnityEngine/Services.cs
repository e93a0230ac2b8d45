// Stand-in for Unity's Time, PlayerPrefs (kept in memory), Debug (standard output), Application,
// Screen and Input (keys, buttons and touches held through Host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        static double now;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        /// <summary>
        /// Fixed here and cannot be set, while Unity lets Time.fixedDeltaTime be changed.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            now += dt;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static bool HasKey(string key) { return ints.ContainsKey(key); }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, tvOS }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = MachinePlatform();

        internal static RuntimePlatform MachinePlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
            return RuntimePlatform.LinuxPlayer;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1920 by 1080 here; Unity reports the real window or display size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum KeyCode { Space, A, D, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        internal static HashSet<string> heldButtons = new HashSet<string>();
        internal static Vector2[] heldTouches = new Vector2[0];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static HashSet<string> buttons = new HashSet<string>();
        static Vector2[] lastTouches = new Vector2[0];
        static Touch[] touches = new Touch[0];

        internal static void NextFrame()
        {
            lastKeys = keys;
            keys = new HashSet<KeyCode>(heldKeys);
            buttons = new HashSet<string>(heldButtons);
            var now = new List<Touch>();
            for (int i = 0; i < Math.Max(heldTouches.Length, lastTouches.Length); i++)
            {
                if (i >= heldTouches.Length)
                    now.Add(new Touch { position = lastTouches[i], phase = TouchPhase.Ended });
                else if (i >= lastTouches.Length)
                    now.Add(new Touch { position = heldTouches[i], phase = TouchPhase.Began });
                else
                    now.Add(new Touch { position = heldTouches[i], phase = (Vector3)heldTouches[i] == lastTouches[i] ? TouchPhase.Stationary : TouchPhase.Moved });
            }
            touches = now.ToArray();
            lastTouches = heldTouches.ToArray();
        }

        internal static void Reset()
        {
            heldKeys.Clear();
            heldButtons.Clear();
            heldTouches = new Vector2[0];
            NextFrame();
            NextFrame();
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return lastKeys.Contains(key) && !keys.Contains(key); }

        /// <summary>
        /// A name never held gives false here, while Unity throws an ArgumentException for a button
        /// not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }
}
