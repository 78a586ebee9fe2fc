using UnityEngine;

public class AdScrollableList : ScrollableList
{
    public float clippedFarPlane = 50; // far clip plane of the main camera while the list is open

    Camera clippedCamera;
    float oldFarPlane;

    // the news service's banner (a GameObject with a ScrollableListElement), first in the list
    public void AddNewsBanner()
    {
        GameObject banner = NewsSystem.GetBanner();
        if (banner != null)
        {
            AddElement(banner.GetComponent<ScrollableListElement>());
        }
    }

    public void ClipCameraPlanes()
    {
        clippedCamera = Camera.main;
        oldFarPlane = clippedCamera.farClipPlane;
        clippedCamera.farClipPlane = clippedFarPlane;
    }

    public void UndoClip()
    {
        if (clippedCamera != null)
        {
            clippedCamera.farClipPlane = oldFarPlane;
        }
    }
}
