// Stand-in for the Unity engine (UnityEngine): Debug logging to standard output and Application.logMessageReceived. Draws nothing.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>
    /// Writes log lines to standard output: Log as is, the others prefixed "[Warning] ", "[Error] ",
    /// "[Assert] ", "[Exception] "; then raises Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message, context);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message, context);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, context);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                return;
            }
            string condition = exception.GetType().Name + ": " + exception.Message;
            Emit(LogType.Exception, condition, exception.StackTrace ?? string.Empty);
        }

        /// <summary>
        /// The context object is dropped, and Log, Warning and Error messages reach
        /// Application.logMessageReceived with an empty stack trace in this stub. Unity, by
        /// contrast, links the console entry to the context and by default passes the script call
        /// stack.
        /// </summary>
        private static void Write(LogType a_Type, object a_Message, Object a_Context)
        {
            string text = a_Message == null ? "Null" : a_Message.ToString();
            Emit(a_Type, text, string.Empty);
        }

        private static void Emit(LogType a_Type, string a_Condition, string a_StackTrace)
        {
            string prefix;
            switch (a_Type)
            {
                case LogType.Warning: prefix = "[Warning] "; break;
                case LogType.Error: prefix = "[Error] "; break;
                case LogType.Assert: prefix = "[Assert] "; break;
                case LogType.Exception: prefix = "[Exception] "; break;
                default: prefix = string.Empty; break;
            }
            Console.Out.WriteLine(prefix + a_Condition);
            if (a_Type == LogType.Exception && !string.IsNullOrEmpty(a_StackTrace))
            {
                Console.Out.WriteLine(a_StackTrace);
            }
            Application.RaiseLog(a_Condition, a_StackTrace, a_Type);
        }
    }
}
