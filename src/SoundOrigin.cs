/// <summary>
/// Sound origins: level, micro or menu, with Unknown as the zero default.
/// </summary>
public enum SoundOrigin
{
	Unknown,
	Level,
	Micro,
	Menu
}
