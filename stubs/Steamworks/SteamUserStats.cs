// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): user stats and achievements kept in memory. No Steam connection.
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Stats and achievements held in memory for the whole process (like values kept on the
    /// server, they outlive Shutdown). A stat never set reads as 0.
    /// </summary>
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> s_IntStats = new Dictionary<string, int>();
        private static readonly Dictionary<string, bool> s_Achievements = new Dictionary<string, bool>();

        /// <summary>
        /// Always true; queues a UserStatsReceived_t (k_EResultOK) for the next RunCallbacks.
        /// </summary>
        public static bool RequestCurrentStats()
        {
            UserStatsReceived_t result = new UserStatsReceived_t();
            result.m_eResult = EResult.k_EResultOK;
            CallbackDispatcher.Queue(result);
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            if (pchName == null)
            {
                pData = 0;
                return false;
            }

            s_IntStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (pchName == null)
            {
                return false;
            }

            s_IntStats[pchName] = nData;
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (pchName == null)
            {
                return false;
            }

            s_Achievements[pchName] = true;
            return true;
        }

        /// <summary>Shows a progress popup in Steam; the stand-in only checks the arguments.</summary>
        public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
        {
            return pchName != null;
        }

        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            s_IntStats.Clear();
            if (bAchievementsToo)
            {
                s_Achievements.Clear();
            }

            return true;
        }
    }
}
