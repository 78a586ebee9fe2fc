// Stand-in for the FingerGestures touch plug-in: a MonoBehaviour of the _main scene that turns the engine stand-in's
// finger (the mouse the host sets) into the finger, drag and swipe events the game's scripts listen to.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public delegate void FingerMoveEventHandler(int _fingerIndex, Vector2 _fingerPos);
    public delegate void FingerUpEventHandler(int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown);
    public delegate void FingerDragBeginEventHandler(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos);
    public delegate void FingerDragMoveEventHandler(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta);
    public delegate void FingerDragEndEventHandler(int _fingerIndex, Vector2 _fingerPos);
    public delegate void SwipeEventHandler(Vector2 _startPos, SwipeDirection _direction, float _velocity);

    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down,
    }

    public static event FingerMoveEventHandler OnFingerMoveBegin;
    public static event FingerMoveEventHandler OnFingerMove;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;
    public static event SwipeEventHandler OnSwipe;

    // pixels a finger moves before a drag begins; a swipe is a quick, long enough move
    public float dragThreshold = 5;
    public float minSwipeDistance = 50;
    public float maxSwipeDuration = 0.3f;

    Vector2 startPos;
    Vector2 lastPos;
    float downTime;
    bool moving;
    bool dragging;

    protected void Update()
    {
        // Only one finger, index 0, is ever reported, driven by the left mouse button, while the
        // plug-in reports each touch by its own index.
        Vector2 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            startPos = lastPos = pos;
            downTime = Time.realtimeSinceStartup;
            moving = dragging = false;
        }
        else if (Input.GetMouseButton(0) && pos != lastPos)
        {
            if (!moving && OnFingerMoveBegin != null)
            {
                OnFingerMoveBegin(0, pos);
            }
            else if (moving && OnFingerMove != null)
            {
                OnFingerMove(0, pos);
            }
            moving = true;
            if (!dragging && (pos - startPos).magnitude >= dragThreshold)
            {
                dragging = true;
                if (OnFingerDragBegin != null)
                {
                    OnFingerDragBegin(0, pos, startPos);
                }
            }
            if (dragging && OnFingerDragMove != null)
            {
                OnFingerDragMove(0, pos, pos - lastPos);
            }
            lastPos = pos;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            float duration = Time.realtimeSinceStartup - downTime;
            if (dragging && OnFingerDragEnd != null)
            {
                OnFingerDragEnd(0, pos);
            }
            Vector2 move = pos - startPos;
            if (move.magnitude >= minSwipeDistance && duration <= maxSwipeDuration && OnSwipe != null)
            {
                SwipeDirection direction = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? (move.x > 0 ? SwipeDirection.Right : SwipeDirection.Left) : (move.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
                OnSwipe(startPos, direction, move.magnitude / Mathf.Max(duration, Host.frameTime));
            }
            if (OnFingerUp != null)
            {
                OnFingerUp(0, pos, duration);
            }
        }
    }
}
