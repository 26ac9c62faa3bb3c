/// <summary>
/// Use outcome: Undefined as zero, then Success, Failure or Cancel.
/// </summary>
public enum UsedState
{
	Undefined,
	Success,
	Failure,
	Cancel
}
