/*
 * Hands its texture to the GUITexture before the base sizes from it.
 */
using UnityEngine;

public class UITexture : UIElement
{
    public Texture texture;

    protected override void Update()
    {
        if (guiTexture != null)
        {
            guiTexture.texture = texture;
        }
        base.Update();
    }
}
