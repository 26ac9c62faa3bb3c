/// <summary>
/// Five game regions, with None as the zero default before Kraken.
/// </summary>
public enum GameRegion
{
	None,
	Kraken,
	Introduction,
	Ship,
	Mars
}
