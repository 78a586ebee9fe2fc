using UnityEngine;

public class ScrollableListElement : MonoBehaviour
{
    // fills the element from its data; elements with data override it
    public virtual void Populate()
    {
    }

    public virtual void SetOffset(Vector2 _offset)
    {
        GetComponent<UIElement>().offset = _offset;
    }
}
