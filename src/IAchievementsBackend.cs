/// <summary>
/// Backend contract for cloud load and save, statistic counts, achievement unlocks and resets.
/// </summary>
public interface IAchievementsBackend
{
	void LoadFromCloud();
	void SaveToCloud();
	uint IncrementStatistic(StatisticEnum a_Statistic);
	uint ReadStatistic(StatisticEnum a_Statistic);
	bool UnlockAchievement(AchievementEnum a_Achievement);
	void ResetAll(bool a_IncludeAchievements);
}
