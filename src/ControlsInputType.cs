/// <summary>
/// Eight input modes, valued 0 to 7, with NONE as zero.
/// </summary>
public enum ControlsInputType
{
	NONE,
	ISTURNING,
	COPYANGLE,
	HOLD,
	PRESS,
	ISMOVING,
	COPYDISTANCE,
	SWITCH
}
