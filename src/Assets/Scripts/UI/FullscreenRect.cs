/*
 * Stretches the GUITexture over the whole screen and tints it, every frame.
 */
using UnityEngine;

public class FullscreenRect : MonoBehaviour
{
    public Color32 color = new Color32(0, 0, 0, 0);

    protected void Update()
    {
        guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        guiTexture.color = color;
    }
}
