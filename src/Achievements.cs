//------------------------------------------------------------------------------
public class Achievements : DeepSingleton<Achievements>
{
	IAchievementsBackend m_Backend;

	/// <summary>
	/// Creates the Steam backend on first access and keeps it; m_Backend is assigned nowhere else,
	/// so every call below goes to a SteamAchievements instance.
	/// </summary>
	IAchievementsBackend Backend => m_Backend == null ? m_Backend = new SteamAchievements() : m_Backend;

	protected override void OnEnable()
	{
		base.OnEnable();

		// Loading on enable starts the stats fetch early; the Steam backend refuses increments,
		// reads, unlocks and saves until that fetch completes.
		LoadFromCloud();
	}

	public void LoadFromCloud() => Backend.LoadFromCloud();
	public void SaveToCloud() => Backend.SaveToCloud();

	public uint IncrementStatistic(StatisticEnum a_Statistic)
	{
		uint value = Backend.IncrementStatistic(a_Statistic);
		DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.ACHIEVEMENT, AchievementCategory.INCREMENT, a_Statistic.ToString()), value.ToString());

		// Each increment and unlock is reported to analytics and then stored right away; reads and
		// resets do not trigger a save.
		SaveToCloud();
		return value;
	}

	public uint ReadStatistic(StatisticEnum a_Statistic) => Backend.ReadStatistic(a_Statistic);

	public bool UnlockAchievement(AchievementEnum a_Achievement)
	{
		bool unlocked = Backend.UnlockAchievement(a_Achievement);
		DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.ACHIEVEMENT, AchievementCategory.UNLOCK), a_Achievement.ToString());

		SaveToCloud();
		return unlocked;
	}

	public void ResetAll(bool a_IncludeAchievements) => Backend.ResetAll(a_IncludeAchievements);
}
