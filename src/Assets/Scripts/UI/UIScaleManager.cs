using UnityEngine;

// the ui is laid out for one reference screen and scaled to the real one
public static class UIScaleManager
{
    public static Vector2 referenceResolution = new Vector2(1024, 768);

    public static Rect ApplyScaleInfo(Rect _rect)
    {
        return Scale(_rect, Screen.width / referenceResolution.x, Screen.height / referenceResolution.y);
    }

    public static Rect ReverseApplyScaleInfo(Rect _rect)
    {
        return Scale(_rect, referenceResolution.x / Screen.width, referenceResolution.y / Screen.height);
    }

    static Rect Scale(Rect _rect, float _x, float _y)
    {
        return new Rect(_rect.x * _x, _rect.y * _y, _rect.width * _x, _rect.height * _y);
    }
}
