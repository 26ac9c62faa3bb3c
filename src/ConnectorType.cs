/// <summary>
/// Connector kinds: Unknown is the zero default, then ladder and two stair directions.
/// </summary>
public enum ConnectorType
{
	Unknown,
	Ladder,
	StairsAscend,
	StairsDescend
}
