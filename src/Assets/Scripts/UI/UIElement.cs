/*
 * Lays out the object's GUITexture every frame: position plus offset is added to the screen
 * position of the nearest ancestor UIElement, recursively. The size comes from the texture or else
 * from the first inset seen, and the rect is scaled from reference to screen pixels.
 */
using UnityEngine;

public class UIElement : MonoBehaviour
{
    // reference pixels, relative to the nearest parent element
    public Vector2 position;
    public Vector2 offset;

    /// <summary>
    /// Negative means the inset size is not captured yet.
    /// </summary>
    Vector2 insetSize = new Vector2(-1, -1);

    public Vector2 GetScreenPosition()
    {
        Vector2 pos = position + offset;
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            UIElement parent = t.GetComponent<UIElement>();
            if (parent != null)
            {
                return pos + parent.GetScreenPosition();
            }
        }
        return pos;
    }

    protected virtual void Update()
    {
        GUITexture gui = guiTexture;
        if (gui == null)
        {
            return;
        }

        if (insetSize.x < 0)
        {
            insetSize = new Vector2(gui.pixelInset.width, gui.pixelInset.height);
        }
        Vector2 size = gui.texture != null ? new Vector2(gui.texture.width, gui.texture.height) : insetSize;
        Vector2 pos = GetScreenPosition();
        gui.pixelInset = UIScaleManager.ApplyScaleInfo(new Rect(pos.x, pos.y, size.x, size.y));
    }
}
