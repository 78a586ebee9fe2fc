using UnityEngine;

public class ClickBehaviorZoomTo : MonoBehaviour
{
    public static bool isEnabled = true;

    // the camera target to move to; its own object's when not set
    public CameraTarget target;

    protected void OnMouseUpAsButton()
    {
        if (isEnabled)
        {
            CameraControl.GetInstance().SetTarget(target != null ? target.gameObject : gameObject);
        }
    }
}
