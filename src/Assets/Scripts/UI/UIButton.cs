/*
 * Tints the object's GUITexture from two flags, state and selection, where disabled outranks
 * selected; SetState and SetSelected each store one flag and repaint at once. The static
 * SetButtonListener points a named EventListener under a root, inactive ones included, at a target
 * and callback.
 */
using UnityEngine;

public class UIButton : UIElement
{
    public Color normalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public Color selectedColor = new Color(0.75f, 0.75f, 0.75f, 0.5f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.2f);

    ButtonState state = ButtonState.normal;
    bool selected;

    public void SetState(ButtonState _state)
    {
        state = _state;
        ShowLook();
    }

    public ButtonState GetState()
    {
        return state;
    }

    public void SetSelected(bool _selected)
    {
        selected = _selected;
        ShowLook();
    }

    void ShowLook()
    {
        if (guiTexture != null)
        {
            guiTexture.color = state == ButtonState.disabled ? disabledColor : (selected ? selectedColor : normalColor);
        }
    }

    public static void SetButtonListener(GameObject _root, string _buttonName, GameObject _target, string _callback)
    {
        foreach (EventListener listener in _root.GetComponentsInChildren<EventListener>(true))
        {
            if (listener.name == _buttonName)
            {
                listener.target = _target;
                listener.callback = _callback;
                // Only the first listener found with that name is rewired; a miss just logs a
                // warning.
                return;
            }
        }
        Debug.LogWarning("button not found: " + _buttonName);
    }
}
