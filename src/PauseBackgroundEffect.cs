/// <summary>
/// A separate BackgroundEffect type with no members of its own; all of its behaviour is inherited.
/// </summary>
public class PauseBackgroundEffect : BackgroundEffect
{
}
