/// <summary>
/// Sound layers: Music and Speech follow Unknown, and Ambient begins a second block at 10.
/// </summary>
public enum SoundLayer
{
	Unknown,
	Music,
	Speech,
	Ambient = 10,
	Footsteps,
	Effects,
	Interface
}
