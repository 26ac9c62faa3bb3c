/// <summary>
/// Five identity values with None first, then One and All, then two named characters.
/// </summary>
public enum Identity 
{ 
	None, 
	One, 
	All, 
	Albert, 
	Baxter
}
