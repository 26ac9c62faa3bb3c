/// <summary>
/// Pointer layers, with Unknown as the zero default.
/// </summary>
public enum PointerLayer
{
	Unknown,
	Level,
	Micro,
	Pause
}
