/// <summary>
/// Popup visibility: AUTO is the zero default, or forced SHOW or HIDE.
/// </summary>
public enum PopupState
{
	AUTO,
	SHOW,
	HIDE
}
