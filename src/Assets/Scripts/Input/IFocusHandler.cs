/// <summary>
/// Receives OnGetFocus when FocusManager gives it the free touch focus.
/// </summary>
public interface IFocusHandler
{
	void OnGetFocus();
}
