// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): SteamAPI start, shutdown and callback dispatch. No Steam connection.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Start and stop of the Steam API. Init always succeeds; RunCallbacks delivers the callbacks
    /// that the stand-in queued since the last call.
    /// </summary>
    public static class SteamAPI
    {
        public static bool Init()
        {
            return true;
        }

        /// <summary>
        /// False for app id 0 (no id, nothing to restart); true for any other id, as the library
        /// answers for a game that Steam did not start.
        /// </summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return (uint)unOwnAppID != 0u;
        }

        public static void RunCallbacks()
        {
            CallbackDispatcher.RunPending();
        }

        public static void Shutdown()
        {
            CallbackDispatcher.ClearPending();
        }
    }

    /// <summary>
    /// Queue of pending callback results and the registered Callback&lt;T&gt; handlers.
    /// </summary>
    internal static class CallbackDispatcher
    {
        private static readonly List<object> s_Pending = new List<object>();
        private static readonly List<ICallbackTarget> s_Registered = new List<ICallbackTarget>();

        internal static void Queue(object a_Result)
        {
            s_Pending.Add(a_Result);
        }

        internal static void Register(ICallbackTarget a_Target)
        {
            if (!s_Registered.Contains(a_Target))
            {
                s_Registered.Add(a_Target);
            }
        }

        internal static void Unregister(ICallbackTarget a_Target)
        {
            s_Registered.Remove(a_Target);
        }

        internal static void ClearPending()
        {
            s_Pending.Clear();
        }

        /// <summary>
        /// Delivers every result queued before this call to each handler registered for its type.
        /// Results queued by handlers wait for the next call.
        /// </summary>
        internal static void RunPending()
        {
            if (s_Pending.Count == 0)
            {
                return;
            }

            object[] pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (object result in pending)
            {
                ICallbackTarget[] targets = s_Registered.ToArray();
                foreach (ICallbackTarget target in targets)
                {
                    if (target.ResultType == result.GetType() && s_Registered.Contains(target))
                    {
                        target.Dispatch(result);
                    }
                }
            }
        }
    }

    internal interface ICallbackTarget
    {
        Type ResultType { get; }

        void Dispatch(object a_Result);
    }
}
