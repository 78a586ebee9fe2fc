/*
 * Moves the scene's camera between CameraTarget objects. SetTarget starts a smoothed move from the
 * camera's current pose, and Update blends towards nextTarget. When the move completes, that
 * target becomes the current one, and the camera then follows it every frame. Awake registers the
 * static instance and creates moveTarget, a free target at the camera's starting pose that
 * CameraMove drags.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public float moveTime = 1.0f;

    // the target the camera is at; it changes when a move ends
    [HideInInspector]
    public CameraTarget currentTarget;

    // the target the camera is moving to, null when it isn't moving
    [HideInInspector]
    public CameraTarget nextTarget;

    /// <summary>
    /// Created in Awake as a sibling of the camera, and the camera starts on it. ResetMoveTarget
    /// puts it back at the starting pose.
    /// </summary>
    [HideInInspector]
    public CameraTarget moveTarget;

    private static CameraControl instance;

    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 fromPosition;
    private Quaternion fromRotation;
    private float moveProgress;

    public static CameraControl GetInstance()
    {
        return instance;
    }

    protected void Awake()
    {
        instance = this;
        startPosition = transform.position;
        startRotation = transform.rotation;

        GameObject obj = new GameObject("camera_moveTarget");
        obj.transform.parent = transform.parent;
        moveTarget = (CameraTarget)obj.AddComponent(typeof(CameraTarget));
        ResetMoveTarget();
        InstantlySetTarget(moveTarget);
    }

    protected void Update()
    {
        if (nextTarget != null)
        {
            // Progress runs from 0 to 1 over moveTime seconds: with moveTime 1 at 30 frames per
            // second, each frame adds about 0.033.
            moveProgress += Time.deltaTime / moveTime;
            if (moveProgress >= 1)
            {
                // Snapping at the end lands exactly on the target and makes it current, so the
                // blend never overshoots.
                SkipFade();
                return;
            }
            // SmoothStep eases in and out. The target's pose is read every frame, so a target that
            // moves is still reached.
            float t = Mathf.SmoothStep(0, 1, moveProgress);
            transform.position = Vector3.Lerp(fromPosition, nextTarget.transform.position, t);
            transform.rotation = Quaternion.Slerp(fromRotation, nextTarget.transform.rotation, t);
        }
        else if (currentTarget != null)
        {
            // follow the target (CameraMove drags moveTarget)
            MoveTo(currentTarget);
        }
    }

    /// <summary>
    /// Calling this during a move restarts the blend from the camera's present pose. If the object
    /// has no CameraTarget, nextTarget becomes null and the camera stays on its current target.
    /// </summary>
    public void SetTarget(GameObject _target)
    {
        Debug.Log("camera moves to: " + _target.name);
        nextTarget = _target.GetComponent<CameraTarget>();
        fromPosition = transform.position;
        fromRotation = transform.rotation;
        moveProgress = 0;
    }

    public void InstantlySetTarget(CameraTarget _target)
    {
        nextTarget = null;
        currentTarget = _target;
        MoveTo(_target);
    }

    /// <summary>
    /// Returns true only after the move has ended, not while the camera is still heading to that
    /// target.
    /// </summary>
    public bool IsAtTarget(CameraTarget _target)
    {
        return nextTarget == null && currentTarget == _target;
    }

    // ends the move now
    public void SkipFade()
    {
        if (nextTarget != null)
        {
            InstantlySetTarget(nextTarget);
        }
    }

    // keeps a target where the camera is, for when the current one is destroyed
    public void UseTempTargetNow()
    {
        moveTarget.transform.position = transform.position;
        moveTarget.transform.rotation = transform.rotation;
        InstantlySetTarget(moveTarget);
    }

    public void ResetMoveTarget()
    {
        moveTarget.transform.position = startPosition;
        moveTarget.transform.rotation = startRotation;
    }

    private void MoveTo(CameraTarget _target)
    {
        transform.position = _target.transform.position;
        transform.rotation = _target.transform.rotation;
    }
}
