// one handler at a time holds the touch focus
public static class FocusManager
{
	static IFocusHandler focus;

	public static void RequestFocus(IFocusHandler _handler, FocusPriority _priority)
	{
		if (focus != null)
			return;

		focus = _handler;
		_handler.OnGetFocus();
	}

	public static void ReleaseFocus(IFocusHandler _handler)
	{
		if (focus == _handler)
			focus = null;
	}

	public static bool IsFocusEmpty()
	{
		return focus == null;
	}
}
