/// <summary>
/// Three motion states: FULL_SPEED is zero, then STABLE and STOPPED.
/// </summary>
public enum MotionState
{
	FULL_SPEED,
	STABLE,
	STOPPED
}
