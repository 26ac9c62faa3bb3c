/// <summary>
/// Pointer icon choices; Invalid is -1, so Default takes zero.
/// </summary>
public enum PointerIcon
{
	Invalid = -1,
	Default,
	Hover,
	Pickup,
	Wrench,
	Empty,
	Matches,
	Point,
	Walk,
	Dot,
	Speech,
	Arrow
}
