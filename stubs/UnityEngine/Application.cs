// Stand-in for the Unity engine (UnityEngine): Application (paths, version, Quit, OpenURL, log event). Draws nothing.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Facts about the running program; Quit() only sets Engine.QuitRequested.</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_PersistentDataPath = Path.Combine(AppContext.BaseDirectory.TrimEnd('/', '\\'), "PersistentData");
        private static bool s_InLogCallback;

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>Folder of saved data (the host sets it). No trailing separator.</summary>
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set { s_PersistentDataPath = value == null ? null : value.TrimEnd('/', '\\'); }
        }

        /// <summary>
        /// Folder of the game's data, laid out as the engine's: "&lt;program&gt;_Data" beside the program
        /// "&lt;program&gt;.exe" (settable by the host).
        /// </summary>
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, Assembly.GetEntryAssembly().GetName().Name + "_Data");

        /// <summary>Game version (settable by the host).</summary>
        public static string version { get; set; } = "1.0";

        public static bool isPlaying
        {
            get { return true; }
        }

        private static bool s_IsFocused = true;

        /// <summary>Whether the window has focus (true by default); a change set by the host sends OnApplicationFocus.</summary>
        public static bool isFocused
        {
            get { return s_IsFocused; }
            set
            {
                if (s_IsFocused != value)
                {
                    s_IsFocused = value;
                    Engine.SendToAll("OnApplicationFocus", value);
                }
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        internal static void RaiseLog(string a_Condition, string a_StackTrace, LogType a_Type)
        {
            if (s_InLogCallback)
            {
                return;
            }
            s_InLogCallback = true;
            try
            {
                LogCallback handler = logMessageReceived;
                if (handler != null)
                {
                    handler(a_Condition, a_StackTrace, a_Type);
                }
                handler = logMessageReceivedThreaded;
                if (handler != null)
                {
                    handler(a_Condition, a_StackTrace, a_Type);
                }
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + " (in a logMessageReceived handler)");
            }
            finally
            {
                s_InLogCallback = false;
            }
        }
    }
}
