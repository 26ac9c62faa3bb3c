// Stand-in for the Unity engine (UnityEngine): Input, read by the game and fed by the host/tests (SetKey, SetAxis, SetJoystickNames). Draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyboard, mouse and joystick state. The host feeds it: a change made by SetKey makes
    /// GetKeyDown/GetKeyUp true until the end of the next frame Engine.Frame() runs.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static string[] s_JoystickNames = new string[0];

        // ---- Host API ----

        /// <summary>
        /// Holds or releases a key; a change shows in GetKeyDown/GetKeyUp for the next frame (a press and
        /// a release before the same frame show both, a tap).
        /// </summary>
        public static void SetKey(KeyCode a_Key, bool a_Held)
        {
            if (a_Held)
            {
                if (s_Held.Add(a_Key))
                {
                    s_Down.Add(a_Key);
                }
            }
            else if (s_Held.Remove(a_Key))
            {
                s_Up.Add(a_Key);
            }
        }

        /// <summary>Sets the value GetAxis and GetAxisRaw return for the named axis.</summary>
        public static void SetAxis(string a_Name, float a_Value)
        {
            s_Axes[a_Name] = a_Value;
        }

        public static void SetJoystickNames(params string[] a_Names)
        {
            s_JoystickNames = a_Names == null ? new string[0] : (string[])a_Names.Clone();
        }

        /// <summary>Sets mousePosition (screen pixels).</summary>
        public static void SetMousePosition(Vector3 a_Position)
        {
            mousePosition = a_Position;
        }

        /// <summary>Releases every key, clears axes, joystick names and the mouse position.</summary>
        public static void ResetAll()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Axes.Clear();
            s_JoystickNames = new string[0];
            mousePosition = Vector3.zero;
        }

        /// <summary>End of frame: down/up flags are cleared.</summary>
        internal static void AdvanceFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        // ---- Unity API ----

        public static Vector3 mousePosition { get; private set; }

        public static bool anyKey
        {
            get { return s_Held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_Down.Count > 0; }
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(KeyFromName(name));
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        public static string[] GetJoystickNames()
        {
            return (string[])s_JoystickNames.Clone();
        }

        /// <summary>Unity's key names: "a", "1", "space", "left shift", "up", "[1]", "mouse 0", "joystick 1 button 0"...</summary>
        private static KeyCode KeyFromName(string a_Name)
        {
            string name = (a_Name ?? string.Empty).Trim().ToLowerInvariant();
            KeyCode key;
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left cmd": return KeyCode.LeftCommand;
                case "right cmd": return KeyCode.RightCommand;
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            if (name.Length == 3 && name[0] == '[' && name[2] == ']' && char.IsDigit(name[1]))
            {
                return KeyCode.Keypad0 + (name[1] - '0');
            }
            if (name.Length > 0 && Enum.TryParse(name.Replace(" ", string.Empty), true, out key) && !char.IsDigit(name[0]))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + a_Name + " is unknown");
        }
    }
}
