/*
 * Stacks instantiated elements downwards at elementSpacing intervals and scrolls all of them on
 * any finger drag. The scroll value is stored per list name in a static dictionary that outlives
 * the list, so a list reopened under the same name resumes where it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollableList : MonoBehaviour
{
    public float scroll;
    public float elementSpacing = 100; // reference pixels from one element to the next, downwards

    static Dictionary<string, float> storedScrolls = new Dictionary<string, float>();
    List<ScrollableListElement> elements = new List<ScrollableListElement>();

    protected virtual void Awake()
    {
        storedScrolls.TryGetValue(name, out scroll);
    }

    protected virtual void OnDestroy()
    {
        storedScrolls[name] = scroll;
    }

    protected void OnEnable()
    {
        FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
    }

    protected void OnDisable()
    {
        FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
    }

    public void ResetScrolling()
    {
        scroll = 0;
        storedScrolls.Remove(name);
    }

    public ScrollableListElement AddElement(ScrollableListElement _prefab)
    {
        ScrollableListElement element = (ScrollableListElement)Instantiate(_prefab);
        element.transform.parent = transform;
        elements.Add(element);
        // The new element is placed using the current scroll, so it lines up with a restored
        // scroll position.
        PlaceElement(elements.Count - 1);
        return element;
    }

    public void ClearList()
    {
        foreach (ScrollableListElement element in elements)
        {
            Destroy(element.gameObject);
        }
        elements.Clear();
    }

    void PlaceElement(int _index)
    {
        elements[_index].SetOffset(new Vector2(0, scroll - _index * elementSpacing));
    }

    void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
    {
        // Scroll runs from 0 until the last element sits where the first began: 5 elements at
        // spacing 100 allow 0 to 400, and an empty list stays at 0.
        scroll = Mathf.Clamp(scroll + _delta.y, 0, Mathf.Max(0, (elements.Count - 1) * elementSpacing));
        for (int i = 0; i < elements.Count; ++i)
        {
            PlaceElement(i);
        }
    }
}
