// Stand-in for the Steam client and Steamworks.NET binding (Steamworks): user stats and achievements, kept between runs in the file SteamUserStats.json in the data folder. No Steam connection.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
    /// <summary>
    /// Stats and achievements held in memory; StoreStats writes them to SteamUserStats.json under
    /// Application.persistentDataPath, as Steam keeps them on its server, and RequestCurrentStats
    /// reads them back. A stat never set reads as 0.
    /// </summary>
    public static class SteamUserStats
    {
        private static Stored s_Stored = new Stored();

        /// <summary>What the file holds.</summary>
        private class Stored
        {
            public Dictionary<string, int> Stats { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, bool> Achievements { get; set; } = new Dictionary<string, bool>();
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "SteamUserStats.json"); }
        }

        /// <summary>
        /// Always true; reads the stored stats and queues a UserStatsReceived_t (k_EResultOK) for the
        /// next RunCallbacks.
        /// </summary>
        public static bool RequestCurrentStats()
        {
            s_Stored = File.Exists(FilePath) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath)) : new Stored();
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

            s_Stored.Stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (pchName == null)
            {
                return false;
            }

            s_Stored.Stats[pchName] = nData;
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (pchName == null)
            {
                return false;
            }

            s_Stored.Achievements[pchName] = true;
            return true;
        }

        /// <summary>Shows a progress popup in Steam; the stand-in only checks the arguments.</summary>
        public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
        {
            return pchName != null;
        }

        public static bool StoreStats()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Stored));
            return true;
        }

        /// <summary>Clears the stats (and the achievements if asked) and stores that, as Steam does.</summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            s_Stored.Stats.Clear();
            if (bAchievementsToo)
            {
                s_Stored.Achievements.Clear();
            }

            return StoreStats();
        }
    }
}
