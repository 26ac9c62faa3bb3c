/// <summary>
/// Enumeration of AchievementEnum.
/// </summary>
public enum AchievementEnum
{
	/// <summary>
	/// INVALID is -1, so the first achievement gets zero; do not reorder, since these numbers may
	/// identify stored achievements.
	/// </summary>
	INVALID = -1,

	// Main game.
	ACH_DEFEAT_KRAKEN, // Defeat the Kraken.
	ACH_EATEN_BY_KRAKEN, // Eaten by the Kraken.
	ACH_LAND_ON_MARS, // Land on Mars.
	ACH_CRASH_ON_MARS, // Crash on Mars.
	ACH_FINISH_SINGLEPLAYER, // Finish a game by yourself.
	ACH_FINISH_MULTIPLAYER, // Finish a game as two.

	ACH_FAIL_PUZZLE, // Fail a puzzle (test-specific).

	ACH_AWFUL_TEA, // Make a tea of worst possible quality.
	ACH_PERFECT_TEA, // Make the perfect tea.
	ACH_HYDRANT_RUNNING, // Leave the fire hydrant running at the end of a game.
	ACH_CLEAN_INK, // Clean the inkwell.
	ACH_LEAVE_INK, // Leave the inkwell running at the end of a game.
	ACH_FAIL_EVERYTHING, // Fail all maintenance tasks.
	ACH_FAIL_NOTHING, // Do all maintenance tasks correctly.
	ACH_NO_PASSWORD, // End a game with at least one component open or not done.
	ACH_SPEED_MEDIUM, // Complete a game in 10 minutes or less.
	/// <summary>
	/// The enum names say success, but the trailing comments say failure; the code here does not
	/// show which is right.
	/// </summary>
	ACH_COAL_SUCCESS, // Fail the coal task.
	ACH_CONTROLS_SUCCESS, // Fail the controls task.
	ACH_WATER_SUCCESS, // Fail the water task.
	ACH_ASTEROIDS_BROKEN, // Break the asteroid objects.
	ACH_SPECIMEN_CAPTURED, // Capture the fungi specimens.
	/// <summary>
	/// The counting starts at zero, so appending at the end keeps the existing values fixed.
	/// </summary>
	ACH_SINGLE_SITTING, // Complete the game without pausing (test-specific).
	ACH_SPEED_FAST, // Complete the game in 5 minutes or less.
}
