/// <summary>
/// Surface values grouped in blocks: floors from 0, stairs at 11, ladders 21 to 23.
/// </summary>
public enum FootstepSurface
{
	General,
	FloorWood,
	FloorMetal,
	FloorOutside,
	FloorKraken,
	
	StepsCreaky = 11,
	
	LadderWood = 21,
	LadderSolid = 22,
	LadderRope = 23
}
