using UnityEngine;

// marks a "plus one" text of the level, hidden while a popup is open
public class Highlight : MonoBehaviour
{
    public UIElement uitext;
}
