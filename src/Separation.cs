/// <summary>
/// Two options: Individual, which is the zero default, or Combined.
/// </summary>
public enum Separation
{
	Individual,
	Combined
}
