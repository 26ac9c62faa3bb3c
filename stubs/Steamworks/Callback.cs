// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): Callback<T> and the callback result structs. No Steam connection.
using System;

namespace Steamworks
{
    /// <summary>
    /// A registered handler for callback results of type T, delivered by SteamAPI.RunCallbacks
    /// until Dispose.
    /// </summary>
    public sealed class Callback<T> : IDisposable, ICallbackTarget where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate m_Func;
        private bool m_Disposed;

        private Callback(DispatchDelegate a_Func)
        {
            m_Func = a_Func;
            CallbackDispatcher.Register(this);
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
            CallbackDispatcher.Unregister(this);
            m_Func = null;
        }

        Type ICallbackTarget.ResultType
        {
            get { return typeof(T); }
        }

        void ICallbackTarget.Dispatch(object a_Result)
        {
            if (!m_Disposed && m_Func != null)
            {
                m_Func((T)a_Result);
            }
        }
    }

    /// <summary>Result of SteamUserStats.RequestCurrentStats.</summary>
    public struct UserStatsReceived_t
    {
        public EResult m_eResult;
    }
}
