/// <summary>
/// Eight story types, with None first and Pinch, Crisis and Climax last.
/// </summary>
public enum StoryType
{
	None,
	Food,
	Sleep,
	Entertainment,
	Supplies,
	Pinch,
	Crisis,
	Climax
}
