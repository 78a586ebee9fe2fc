/// <summary>
/// Tells ShowPopup what to do when a popup of the same type is already open.
/// </summary>
public enum PopupBehavior {
	SkipIfAlreadyPresent, // nothing happens if a box with this type is already open
	ReopenIfAlreadyPresent, // the popup is closed and reopend if a box with this type is already open
	CloseIfAlreadyPresent, // the popup is closed if a box with this type is already open - nothing happens otherwise
}
