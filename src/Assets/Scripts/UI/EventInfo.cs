/// <summary>
/// Carries the tapped EventListener and its user data to the callback.
/// </summary>
public class EventInfo
{
    public EventListener caller;
    public UserData userData;

    public EventInfo(EventListener _caller)
    {
        caller = _caller;
        userData = _caller.userData;
    }
}
