/// <summary>
/// Facing as a sign: Left -1, None 0, Right 1.
/// </summary>
public enum Facing
{
	Left = -1,
	None = 0,
	Right = 1
}
