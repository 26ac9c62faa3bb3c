/// <summary>
/// Singleplayer is 0 and Multiplayer 1; All sits apart at 10.
/// </summary>
public enum CoopType
{
	Singleplayer,
	Multiplayer,
	All = 10
}
