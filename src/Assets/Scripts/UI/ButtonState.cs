/// <summary>
/// Whether a UIButton reacts; EventListener ignores taps while it is disabled.
/// </summary>
public enum ButtonState
{
    normal,
    disabled
}
