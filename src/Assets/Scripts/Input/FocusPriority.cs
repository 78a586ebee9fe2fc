/// <summary>
/// The priority given with a focus request; Logical is its only value.
/// </summary>
public enum FocusPriority
{
	Logical,
}
