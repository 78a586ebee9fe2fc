/*
 * Holds a label's text and colour; SetLocalizedText stores LocaManager's string for an id.
 */
using UnityEngine;

public class UITextField : UIElement
{
    public string text = "";
    public Color fontColor = Color.white;

    public void SetText(string _text)
    {
        text = _text;
    }

    public void SetLocalizedText(string _locaId)
    {
        text = LocaManager.GetString(_locaId);
    }
}
