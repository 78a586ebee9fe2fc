/*
 * A left swipe steps forward and a right swipe steps back through the stable's boxes. The camera
 * moves to the nearest box in that direction that has a HorsePrefab inside. Empty boxes are
 * skipped, and nothing happens past either end.
 */
using UnityEngine;

// beside the Stable: a swipe moves the camera to the next or previous box holding a horse
public class SwipeBehaviorZoomTo : MonoBehaviour
{
    public static bool isEnabled = true;

    protected void OnEnable()
    {
        FingerGestures.OnSwipe += new FingerGestures.SwipeEventHandler(OnSwipe);
    }

    protected void OnDisable()
    {
        FingerGestures.OnSwipe -= new FingerGestures.SwipeEventHandler(OnSwipe);
    }

    private void OnSwipe(Vector2 _startPos, FingerGestures.SwipeDirection _direction, float _velocity)
    {
        CameraControl control = CameraControl.GetInstance();
        int step = 0;
        if (_direction == FingerGestures.SwipeDirection.Left)
        {
            step = 1;
        }
        else if (_direction == FingerGestures.SwipeDirection.Right)
        {
            step = -1;
        }
        // Swipes are ignored while the camera is still moving, so they do not pile up.
        if (!isEnabled || step == 0 || control.nextTarget != null)
        {
            return;
        }

        Stable stable = GetComponent<Stable>();
        GameObject[] boxes = stable.GetBoxes();
        int index = System.Array.IndexOf(boxes, control.currentTarget.gameObject);

        // only from a box or the stable's start view (not during a minigame)
        if (index == -1)
        {
            if (control.currentTarget != stable.startCamera)
            {
                return;
            }
            // From the start view, the search begins just outside the array. A left swipe tests
            // box 0 first, and a right swipe tests the last box first.
            index = (step > 0) ? -1 : boxes.Length;
        }

        for (int i = index + step; i >= 0 && i < boxes.Length; i += step)
        {
            if (boxes[i].GetComponentInChildren<HorsePrefab>() != null)
            {
                control.SetTarget(boxes[i]);
                return;
            }
        }
    }
}
