/// <summary>
/// Three speech cycle modes: Continuous is zero, then Pause and Hold.
/// </summary>
public enum SpeechCycle
{
	Continuous,
	Pause,
	Hold
}
