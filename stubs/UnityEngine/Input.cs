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

        /// <summary>Releases every key, clears axes and joystick names.</summary>
        public static void ResetAll()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Axes.Clear();
            s_JoystickNames = new string[0];
        }

        /// <summary>End of frame: down/up flags are cleared.</summary>
        internal static void AdvanceFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        // ---- Unity API ----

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
    }
}
