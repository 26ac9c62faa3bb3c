/// <summary>
/// Signed X and Y directions, with Invalid as the zero default.
/// </summary>
public enum Axis
{
	Invalid,
	XPositive,
	XNegative,
	YPositive,
	YNegative
}
