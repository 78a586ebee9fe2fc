/*
 * Adds up finger drag deltas while a drag is in progress and no handler holds the touch focus. In
 * Update it shifts CameraControl's moveTarget opposite to the drag, but only while the camera
 * rests on moveTarget and is not moving. The sum is cleared every frame, so drag made during a
 * camera move is dropped rather than applied afterwards.
 */
using UnityEngine;

// drags the camera's own target (CameraControl.moveTarget) while the camera is on it
public class CameraMove : MonoBehaviour
{
    /// <summary>
    /// For example, a 50 pixel drag at 0.02 shifts the target 1 unit.
    /// </summary>
    public float speed = 0.02f; // world units per pixel

    private bool isDragging = false;
    private Vector2 delta;

    protected void OnEnable()
    {
        FingerGestures.OnFingerDragBegin += new FingerGestures.FingerDragBeginEventHandler(OnDragBegin);
        FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
        FingerGestures.OnFingerDragEnd += new FingerGestures.FingerDragEndEventHandler(OnDragEnd);
    }

    protected void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= new FingerGestures.FingerDragBeginEventHandler(OnDragBegin);
        FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
        FingerGestures.OnFingerDragEnd -= new FingerGestures.FingerDragEndEventHandler(OnDragEnd);
    }

    protected void Update()
    {
        CameraControl control = CameraControl.GetInstance();
        if (delta != Vector2.zero && control.nextTarget == null && control.currentTarget == control.moveTarget)
        {
            // The delta is negated so the scene follows the finger. Translate moves along the
            // target's own axes.
            control.moveTarget.transform.Translate(new Vector3(-delta.x * speed, -delta.y * speed, 0));
        }
        ResetDelta();
    }

    private void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
    {
        isDragging = true;
    }

    private void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
    {
        // checked on each move: the focus is requested after the drag began
        if (isDragging && FocusManager.IsFocusEmpty())
        {
            delta += _delta;
        }
    }

    private void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
    {
        EndDrag();
    }

    public void ResetDelta()
    {
        delta = Vector2.zero;
    }

    public void EndDrag()
    {
        isDragging = false;
    }
}
