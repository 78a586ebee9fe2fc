/*
 * Turns a click on the object's collider into SendMessage(callback) on target, passing an
 * EventInfo. Nothing is sent if the UIButton is disabled or if target or callback is missing.
 */
using UnityEngine;

public class EventListener : MonoBehaviour
{
    public GameObject target;
    public string callback;
    public UserData userData = new UserData();

    protected void OnMouseUpAsButton()
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null && button.GetState() == ButtonState.disabled)
        {
            return;
        }

        if (target == null || string.IsNullOrEmpty(callback))
        {
            Debug.LogWarning("button without target or callback: " + name);
            return;
        }

        target.SendMessage(callback, new EventInfo(this));
    }
}
