/// <summary>
/// Enumeration of StatisticEnum.
/// </summary>
public enum StatisticEnum
{
	/// <summary>
	/// INVALID is -1, so the first statistic starts at zero; append only, so stored statistics keep
	/// their numbers.
	/// </summary>
	INVALID = -1,

	// Documents with name DR_AWFUL_TEA, DR_PERFECT_TEA.
	STAT_AWFUL_TEA,
	STAT_PERFECT_TEA,

	// Documents with name DR_ASTEROIDS_DESTROYED, DR_SPECIMEN_CAPTURED.
	STAT_ASTEROIDS_BROKEN,
	STAT_SPECIMEN_CAPTURED,
}
