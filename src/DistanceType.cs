/// <summary>
/// Three distance modes: direction, reference object or reference angle.
/// </summary>
public enum DistanceType
{
	Direction,
	ReferenceObject,
	ReferenceAngle
}
