// A plain stand-in for the Unity engine, not Unity itself: input as the host sets it for the
// frame, time, and PlayerPrefs kept in memory (the start keeps them in a file).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        S,
        Z,
        Space,
        LeftShift,
        LeftArrow,
        RightArrow
    }

    /// <summary>
    /// The host holds keys and moves the mouse; a key is down or up in the first frame that sees
    /// the change.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> before = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool mouseHeld;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetButtonDown(string button) => button == "Jump" && GetKeyDown(KeyCode.Space);
        public static float GetAxis(string axis) => axis == "Horizontal" ? (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f) : 0f;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = Engine.step;
        public static float timeScale = 1f;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        private static string file;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out float v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out float v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// The host's side: reads the values kept in a file, one "key value" a line, and saves
        /// there from now on.
        /// </summary>
        public static void Load(string path)
        {
            file = path;
            foreach(string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                values[line.Split(' ')[0]] = float.Parse(line.Split(' ')[1], CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            if(file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + " " + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
