/// <summary>
/// Three button-state tests: hold, down and up, valued 0 to 2.
/// </summary>
public enum ButtonStateTest 
{ 
	TestHold, 
	TestDown, 
	TestUp
}
