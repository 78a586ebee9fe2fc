using UnityEngine;

// a rect of a popup over the scene: while enabled its texture is there to take the taps meant for what lies under it
public class UIBlockingRect : MonoBehaviour
{
    protected void OnEnable()
    {
        SetBlocking(true);
    }

    protected void OnDisable()
    {
        SetBlocking(false);
    }

    void SetBlocking(bool _blocking)
    {
        if (guiTexture != null)
        {
            guiTexture.enabled = _blocking;
        }
    }
}
