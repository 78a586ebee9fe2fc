/*
 * Slides the sibling UIElement's offset: Show goes from hiddenOffset to zero, Hide from wherever
 * the offset is back to hiddenOffset, and Update lerps until done, while Reset and Skip end a move
 * at once.
 */
using UnityEngine;

// moves its element's offset in and out; by real time, as popups may pause the game
public class UIAnimation : MonoBehaviour
{
    public float moveTimeSeconds = 0.3f;
    public Vector2 hiddenOffset = new Vector2(0, -768);

    Vector2 from;
    Vector2 to;
    float startTime;
    bool moving;

    public void Show()
    {
        Move(hiddenOffset, Vector2.zero);
    }

    public void Hide()
    {
        Move(GetComponent<UIElement>().offset, hiddenOffset);
    }

    public void Reset()
    {
        moving = false;
        GetComponent<UIElement>().offset = hiddenOffset;
    }

    public void Skip()
    {
        if (moving)
        {
            moving = false;
            GetComponent<UIElement>().offset = to;
        }
    }

    void Move(Vector2 _from, Vector2 _to)
    {
        from = _from;
        to = _to;
        startTime = Time.realtimeSinceStartup;
        moving = true;
        GetComponent<UIElement>().offset = _from;
    }

    protected void Update()
    {
        if (!moving)
        {
            return;
        }

        // With moveTimeSeconds 0.3, a frame 0.15 s after Move gives t = 0.5; a time of zero or
        // less finishes in one frame.
        float t = moveTimeSeconds > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / moveTimeSeconds) : 1;
        GetComponent<UIElement>().offset = Vector2.Lerp(from, to, t);
        moving = t < 1;
    }
}
