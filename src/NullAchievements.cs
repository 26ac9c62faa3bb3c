//------------------------------------------------------------------------------
public class NullAchievements : IAchievementsBackend
{
	public void LoadFromCloud() { }

	public void SaveToCloud() { }

	/// <summary>
	/// Statistics always read as zero here, so nothing accumulates.
	/// </summary>
	public uint IncrementStatistic(StatisticEnum a_Statistic) => 0;

	public uint ReadStatistic(StatisticEnum a_Statistic) => 0;

	/// <summary>
	/// Reports success without acting, the same result the Steam backend gives once loaded.
	/// </summary>
	public bool UnlockAchievement(AchievementEnum a_Achievement) => true;

    public void ResetAll(bool a_IncludeAchievements) { }
}
