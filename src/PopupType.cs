/// <summary>
/// Styles of popup; DEFAULT is zero.
/// </summary>
public enum PopupType
{
	// Default styled popup
	DEFAULT,
	// Both characters have checked this item, but it doesn't require zooming to use.
	TWOPLAYER,
	// Speech bubble popup
	SPEECH,
	// An object is open for viewing, shown using this popup type.
	OBJECT
}
