/// <summary>
/// Game ending kinds: None as zero, then Exploded or Landed.
/// </summary>
public enum GameEndingEnum
{
	None,
	Exploded,
	Landed,
}
