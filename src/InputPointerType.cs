/// <summary>
/// Pointer input modes: none, axis-driven, absolute or relative.
/// </summary>
public enum InputPointerType
{
	None,
	Axis,
	Absolute,
	Relative
}
