/*
 * After the base class places the inset, cuts its width by fill clamped to 0..1.
 */
using UnityEngine;

public class UIProgressBar : UIElement
{
    public float fill;

    protected override void Update()
    {
        base.Update();
        if (guiTexture != null)
        {
            Rect inset = guiTexture.pixelInset;
            inset.width *= Mathf.Clamp01(fill);
            guiTexture.pixelInset = inset;
        }
    }
}
