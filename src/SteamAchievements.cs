/*
 * Backs achievements and four numeric statistics with Steamworks user stats. LoadFromCloud
 * registers a stats-received callback and starts a retry coroutine on the Achievements singleton.
 * When the callback reports OK, it copies each statistic into m_StatisticValue and sets
 * m_IsLoaded. Saving, incrementing, reading and unlocking all refuse to act until that flag is
 * set, returning 0 or false instead. An increment updates the cached count, pushes it to Steam
 * and, at listed counts, asks Steam to show a progress notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
//------------------------------------------------------------------------------
public class SteamAchievements : IAchievementsBackend
{
	bool m_Debug = false;
	/// <summary>
	/// OnUserStatsReceived casts 0 to 3 to StatisticEnum, so the statistics read on load are the
	/// enum's first four values.
	/// </summary>
	const int StatisticCount = 4;

	Coroutine m_AttemptLoad = null;

	bool m_IsLoaded = false;

	struct ProgressIndicationData
	{
		public uint[] IndicateAt;
		public uint MaxValue;
	}

	/// <summary>
	/// These are the counts at which Steam shows progress; e.g. STAT_AWFUL_TEA shows 10/39 and
	/// 25/39. Every statistic that is incremented needs an entry here, or the dictionary lookup in
	/// IncrementStatistic throws.
	/// </summary>
	Dictionary<StatisticEnum, ProgressIndicationData> ProgressIndication = new Dictionary<StatisticEnum, ProgressIndicationData>()
	{
		{ StatisticEnum.STAT_AWFUL_TEA, new ProgressIndicationData() { IndicateAt = new uint[] { 10, 25 }, MaxValue = 39 } },
		{ StatisticEnum.STAT_PERFECT_TEA, new ProgressIndicationData() { IndicateAt = new uint[] { 10,25 }, MaxValue = 39 } },
		{ StatisticEnum.STAT_ASTEROIDS_BROKEN, new ProgressIndicationData() { IndicateAt = new uint[] { 25 }, MaxValue = 39 } },
		{ StatisticEnum.STAT_SPECIMEN_CAPTURED, new ProgressIndicationData() { IndicateAt = new uint[] { 25 }, MaxValue = 39 } }
	};

	Dictionary<StatisticEnum, uint> m_StatisticValue = new Dictionary<StatisticEnum, uint>();
	Callback<UserStatsReceived_t> m_UserStatsReceived;

	public void LoadFromCloud()
	{
		if(m_Debug)
		{
			Debug.Log("Steam AppID : " + SteamUtils.GetAppID());
		}

		DeepSingleton<SteamManager>.Instance.Resolve();
		
		if (!SteamManager.Initialized)
		{
			Debug.LogWarning("Attempting to load achievements, but Steamworks is not initialized.");
			return;
		}

		// Disposing the previous callback first keeps a repeated load from registering
		// OnUserStatsReceived twice.
		if (m_UserStatsReceived != null)
		{
			m_UserStatsReceived.Dispose();
			m_UserStatsReceived = null;
		}

		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);

		// Stopping an earlier attempt keeps only one retry loop alive; the coroutine runs on the
		// Achievements MonoBehaviour because this class is not one.
		if (m_AttemptLoad != null)
		{
			DeepSingleton<Achievements>.Instance.StopCoroutine(m_AttemptLoad);
			m_AttemptLoad = null;
		}

		m_AttemptLoad = DeepSingleton<Achievements>.Instance.StartCoroutine(AttemptLoad());
	}

	public void SaveToCloud()
	{
		if (!m_IsLoaded)
		{
			Debug.LogError("Attempting to save achievements but they have not been loaded.");
			return;
		}

		if (SteamManager.Initialized)
		{
			bool result = SteamUserStats.StoreStats();

			if(m_Debug)
			{
				Debug.Log("StoreStats returned " + result);
			}
		}
		else
		{
			Debug.LogError("Attempting to save persistence data, but Steam is not initialized.");
		}
	}

	public uint IncrementStatistic(StatisticEnum a_Statistic)
	{
		if (!m_IsLoaded)
		{
			Debug.LogError("Attempting to increment statistic, but stats haven't been loaded yet.");
			return 0;
		}

		// This reads the cached count and writes it back: a cached 9 becomes 10 and is sent to
		// Steam as 10, and because 10 is in IndicateAt, the progress notice fires.
		uint value = m_StatisticValue[a_Statistic]+1;
		m_StatisticValue[a_Statistic] = value;

		bool success = SteamUserStats.SetStat(a_Statistic.ToString(), Convert.ToInt32(value));

		if (!success)
		{
			Debug.LogWarning("Could not increment statistic " + a_Statistic.ToString() + ". Server returned false.");
		}
		ProgressIndicationData data = ProgressIndication[a_Statistic];

		if(data.IndicateAt.Contains(value))
		{
			SteamUserStats.IndicateAchievementProgress(a_Statistic.ToString(), value, data.MaxValue);
		}

		return value;
	}

	public uint ReadStatistic(StatisticEnum a_Statistic)
	{
		if (!m_IsLoaded)
		{
			Debug.LogError("Cannot read statistic without loading first.");
			return 0;
		}

		return m_StatisticValue[a_Statistic];
	}

	public bool UnlockAchievement(AchievementEnum a_Achievement)
	{
		if (!m_IsLoaded)
		{
			Debug.LogError("Attempting to set achievement but state is not loaded.");
			return false;
		}
		
		SteamUserStats.SetAchievement(a_Achievement.ToString());
		return true;
	}

    public void ResetAll(bool a_IncludeAchievements)
    {
        SteamUserStats.ResetAllStats(a_IncludeAchievements);

        // The fresh request refreshes the cache through OnUserStatsReceived; m_IsLoaded stays true
        // in the meantime, so reads return the old values until the callback arrives.
        SteamUserStats.RequestCurrentStats();
    }

    IEnumerator AttemptLoad()
	{
		int tries = 0;

		// The loop makes up to five requests 0.2 seconds apart, about one second in all. It ends
		// early once the callback has set m_IsLoaded, and stops at the first false return.
		while(tries < 5)
		{
			bool success = SteamUserStats.RequestCurrentStats();

			if(!success)
			{
				Debug.LogError("RequestCurrentStats returned false because no user is logged in.");
				yield break;
			}

			yield return new WaitForSeconds(0.2f);

			if(m_IsLoaded)
			{
				yield break;
			}

			++tries;
		}

		Debug.LogWarning("Timeout when trying to request current stats.");
	}

	private void OnUserStatsReceived(UserStatsReceived_t a_UserStats)
	{
		if(a_UserStats.m_eResult != EResult.k_EResultOK)
		{
			Debug.LogError("UserStats query returned " + a_UserStats.m_eResult.ToString());
			return;
		}

		for(int i = 0; i < StatisticCount; ++i)
		{
			int value = -1;
			StatisticEnum stat = (StatisticEnum)i;
			bool success = SteamUserStats.GetStat(stat.ToString(), out value);

			if (m_Debug)
			{
				Debug.Log("GetStat returned " + success);
			}

			// Only non-negative values are cached, since statistics are kept as uint; a negative
			// one logs a warning and leaves any earlier cached value in place.
			if(value >= 0)
			{
				m_StatisticValue[stat] = (uint)value;
			}
			else
			{
				Debug.LogWarning("SteamUserStats.GetStat " + stat .ToString()+ " returned unexpected value of " + value);
			}

			if (m_Debug)
			{
				Debug.Log("Reading stat " + stat.ToString() + " with value of " + m_StatisticValue[stat]);
			}
		}

		// This is set after the loop whatever the individual GetStat results were, so a statistic
		// whose first read failed has no cache entry.
		m_IsLoaded = true;
	}
}
