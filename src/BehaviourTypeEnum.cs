/// <summary>
/// GENERAL, MOVEMENT and ITEM take 0 to 2; ALL is 10, NONE 11.
/// </summary>
public enum BehaviourTypeEnum
{
	GENERAL,
	MOVEMENT,
	ITEM,
	ALL = 10,
	NONE
}
