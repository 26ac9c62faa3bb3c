/// <summary>
/// A screen effect that relies only on the base fade timing and adds no behaviour of its own.
/// </summary>
public class GlitchSymbolsEffect : DireEffect
{
}
